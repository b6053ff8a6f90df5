using ModuBase;
using ModuHandleCard;
using ModuHandleDisc;
using ModuHandleGive;
using ModuHandlePay;

namespace ModuHandleBuy
{
    // 预订支付结果
    public class PreInfoMeta : BaseMeta
    {
        public ProdBuyList ProdList;
        public PayList PayList;
        public DiscSelectList DiscList;
        public GiveInfoList GiveList;
        public PreUserMeta UserInfo;
        public CardInfoMeta PayUser;
    }
}
