/*
 * Wraps a member card's info together with its CardPayMeta, so card payment screens can bind to
 * derived flags for benefits, score payment and tickets. Values are copied from CardInfo, and the
 * derived properties all read PayInfo. CardEntityList is a plain list of these entities.
 */
using ModuBase;
using ModuHandleCard;

namespace DaltaTorPay
{
    /// <summary>
    /// 实体:会员卡
    /// </summary>
    internal class CardEntityMeta : CardInfoMeta
    {
        public CardPayMeta PayInfo;

        /// <summary>
        /// Both benefit properties treat a null list like an empty one.
        /// </summary>
        public bool IsBene => PayInfo.BeneList != null && PayInfo.BeneList.size() != 0;

        public int BeneCount => PayInfo.BeneList == null ? 0 : PayInfo.BeneList.size();

        /// <summary>
        /// An empty BeneSID shows the "no benefit" label; otherwise the name comes from the benefit
        /// whose BeneSID matches.
        /// </summary>
        public string BeneName => sys.IsNullOrEmpty(PayInfo.BeneSID) ? "不使用权益" 
            : PayInfo.BeneList.FindItem(s => s.BeneSID == PayInfo.BeneSID).BeneName;

        public bool IsScorePay => PayInfo.ScorePay != null && PayInfo.ScorePay.size() != 0;

        public double ScorePayScore 
        {
            get
            {
                // A negative ScorePaySelect means no option is chosen, which gives 0. Otherwise
                // Score 100 × CumulNum 3 = 300.
                if (PayInfo.ScorePaySelect < 0) return 0;
                ScorePayMeta Item = PayInfo.ScorePay[PayInfo.ScorePaySelect];
                return Item.Score * Item.CumulNum;
            }
        }

        public double ScorePayAmt
        {
            get
            {
                if (PayInfo.ScorePaySelect < 0) return 0;
                ScorePayMeta Item = PayInfo.ScorePay[PayInfo.ScorePaySelect];
                // This uses the same selection rule, for example PayAmt 5 × CumulNum 3 = 15.
                return Item.PayAmt * Item.CumulNum;
            }
        }

        public bool IsTicket => PayInfo.TicketCount != 0;

        public int TicketCount => PayInfo.TicketCount;

        public string TypeName { get; set; }

        public string RankName { get; set; }

        public TicketEntityList TicketList { get; set; }

        public void SetPayInfo(CardPayMeta CardPay)
        {
            // SetPayInfo or the CardPayMeta constructor must run before any Bene, Score or Ticket
            // property is read, because those dereference PayInfo.
            SetValue(CardPay.CardInfo.GetValue());
            PayInfo = CardPay;
        }

        //---------------------------------------------

        public CardEntityMeta()
        {
        }

        public CardEntityMeta(CardPayMeta CardPay)
        {
            SetValue(CardPay.CardInfo.GetValue());
            PayInfo = CardPay;
        }
    }

    //-------------------------------------------

    /// <summary>
    /// 列表:会员卡
    /// </summary>
    internal class CardEntityList : BaseMetaList<CardEntityMeta>
    {
    }
}
