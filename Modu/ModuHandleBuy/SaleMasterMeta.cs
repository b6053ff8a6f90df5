/*
 * Sale order: the shared master fields of BuyMasterMeta plus a refund state.
 */
using ModuHandleBase;

namespace ModuHandleBuy
{
    // 销售单：Buy_SaleMaster
    public class SaleMasterMeta : BuyMasterMeta
    {
        public RefundState RefundState { get; set; }
    }
}
