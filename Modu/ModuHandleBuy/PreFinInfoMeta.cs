/*
 * Collects everything needed to settle a pre-order at pickup: the order, its lines, the items
 * bought, payments, discounts and gifts.
 */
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
        public PayList PayList = new PayList();     //待付为 0 的提货没有付款
        public DiscSelectList DiscList;
        public GiveInfoList GiveList;
        public bool IsFinDisc { get; set; }
    }
}
