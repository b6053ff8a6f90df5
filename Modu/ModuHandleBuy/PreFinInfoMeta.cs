using ModuBase;
using ModuHandleDisc;
using ModuHandleGive;
using ModuHandlePay;

namespace ModuHandleBuy
{
    // 预订提货结账结果
    public class PreFinInfoMeta : BaseMeta
    {
        public PreMasterMeta OrderInfo;
        public BuyDetailList Detail;
        public string DeliverUserNo = "";
        public ProdBuyList BuyProd;
        public PayList PayList;
        public DiscSelectList DiscList;
        public GiveInfoList GiveList;
        public bool IsFinDisc { get; set; }
    }
}
