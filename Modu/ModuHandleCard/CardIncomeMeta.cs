/*
 * One top-up plan; the smap constructor fills it from a Card_IncomeInfo row.
 */
using ModuBase;

namespace ModuHandleCard
{
    // 充值方案：Card_IncomeInfo；Donate* 为赠送（商品、券、权益为逗号分隔的编号），LimitPay 限用的付款方式
    public class CardIncomeMeta : BaseMeta
    {
        public string IncomeNo { get; set; } = "";
        public string IncomeName { get; set; } = "";
        public double IncomeAmt { get; set; }
        /// <summary>
        /// Added to the balance together with IncomeAmt when the top-up is saved.
        /// </summary>
        public double DonateAmt { get; set; }
        public double DonateScore { get; set; }
        /// <summary>
        /// Months that donated benefits last; CardIncomeOrder uses 12 when this is 0 or less.
        /// </summary>
        public int DonateMonth { get; set; }
        public string DonateProd { get; set; } = "";
        public string DonateTicket { get; set; } = "";
        public string DonateBene { get; set; } = "";
        public string DonateDraw { get; set; } = "";
        public string LimitPay { get; set; } = "";
        public bool LimitCodeDisc { get; set; }

        public CardIncomeMeta()
        {
        }

        public CardIncomeMeta(smap Data)
        {
            SetValue(Data);
        }
    }
}
