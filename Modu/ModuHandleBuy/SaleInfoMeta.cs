using ModuBase;
using ModuHandleCard;
using ModuHandleDisc;
using ModuHandleGive;
using ModuHandlePay;

namespace ModuHandleBuy
{
    // 销售结账结果：交给销售单保存
    public class SaleInfoMeta : BaseMeta
    {
        public ProdBuyList ProdList;
        public PayList PayList;
        public DiscSelectList DiscList;
        public GiveInfoList GiveList;
        public CardInfoMeta PayUser;
    }
}
