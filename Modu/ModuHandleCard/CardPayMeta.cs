/*
 * Holds how one member card takes part in a payment: the card looked up, the amount charged to it,
 * the points earned, the chosen benefit and points tier, and the lists those choices are made
 * from.
 */
using ModuBase;

namespace ModuHandleCard
{
    // 一张会员卡的支付：PayAmt 本次扣卡金额，BuyScore 本次所得积分；BeneList、ScorePay 为空表示该卡没有权益、积分抵现
    public class CardPayMeta : BaseMeta
    {
        public CardInfoMeta CardInfo;
        public string CardNo { get; set; } = "";
        public double PayAmt { get; set; }
        public double BuyScore { get; set; }
        public string BeneSID { get; set; } = "";
        public int ScorePaySelect { get; set; } = -1;
        public int TicketCount { get; set; }
        public BaseMetaList<BeneTypeInfoMeta> BeneList;
        public BaseMetaList<ScorePayMeta> ScorePay;
    }
}
