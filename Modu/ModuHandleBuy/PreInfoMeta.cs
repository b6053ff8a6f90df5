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
        public BuySourceType SourceType { get; set; }
        public string SeatNo { get; set; } = "";
        public int MealNum { get; set; }
        public BuyMealType MealType { get; set; }
        public ProdBuyList ProdList;
        public PayList PayList;
        public DiscSelectList DiscList;
        public GiveInfoList GiveList;
        public PreUserMeta UserInfo;
        public CardInfoMeta PayUser;
    }
}
