/*
 * Buyer of an order, either a guest or a member; for a member, CardInfo holds the card and is a
 * plain field.
 */
using ModuBase;
using ModuHandleCard;

namespace ModuHandleBuy
{
    // 购买人：会员时带卡（UserID 卡号，Name、Balance 取自卡）
    public class BuyUserMeta : BaseMeta
    {
        public BuyUserType UserType { get; set; }
        public string UserID { get; set; } = "";
        public string Name { get; set; } = "";
        public double Balance { get; set; }
        public CardInfoMeta CardInfo;
    }
}
