using ModuHandleBase;

namespace ModuHandleBuy
{
    // 销售单：Buy_SaleMaster
    public class SaleMasterMeta : BuyMasterMeta
    {
        public ExchType ExchType { get; set; }
        public string ShiftSID { get; set; } = "";
        public string CardNo { get; set; } = "";
        public RefundState RefundState { get; set; }
    }
}
