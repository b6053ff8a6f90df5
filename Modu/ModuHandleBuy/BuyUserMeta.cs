using ModuBase;
using ModuHandleCard;

namespace ModuHandleBuy
{
    // 购买人：会员时带卡
    public class BuyUserMeta : BaseMeta
    {
        public BuyUserType UserType { get; set; }
        public CardInfoMeta CardInfo;
    }
}
