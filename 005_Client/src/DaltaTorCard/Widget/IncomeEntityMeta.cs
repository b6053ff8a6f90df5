/*
 * Adapts recharge options for the launch and recharge views: each entry carries a checked flag,
 * and a summary of what it donates. IncomeEntityList keeps the checked flag on the entries that
 * match one chosen IncomeNo.
 */
using ModuBase;
using ModuHandleCard;

namespace DaltaTorCard.Widget
{
    class IncomeEntityMeta : CardIncomeMeta
    {
        public bool IsCheck { get; set; }
        /// <summary>
        /// The "*" number marks the custom-amount entry that IncomeHandle appends.
        /// </summary>
        public bool IsCustom {  get => IncomeNo == "*"; }

        /// <summary>
        /// Joins one part for each donation that is present, using " , ". For example, a positive
        /// DonateAmt and a non-empty DonateProd give two parts. When nothing is donated, the result
        /// is empty, and LaunchEntityMeta.IsIncomeGift tests for that.
        /// </summary>
        public string GetGiftTip()
        {
            var o = new vstring();
            if (DonateAmt > 0) o.Add(sys._2d(DonateAmt) + "元");
            if (DonateScore > 0) o.Add(sys._2d(DonateScore) + "积分");
            if (!sys.IsNullOrEmpty(DonateProd)) o.Add("商品");
            if (!sys.IsNullOrEmpty(DonateTicket)) o.Add("券");
            if (!sys.IsNullOrEmpty(DonateBene)) o.Add("权益");
            if (!sys.IsNullOrEmpty(DonateDraw)) o.Add("抽奖");
            return o.ToStr(" , ");
        }

        public IncomeEntityMeta(smap item) : base(item) { }
        public IncomeEntityMeta() { }
    }

    class IncomeEntityList : BaseMetaList<IncomeEntityMeta>
    {
        public IncomeEntityList() { }
        public IncomeEntityList(vmap data)
        {
            AddRange(data);
        }

        /// <summary>
        /// Checks each entry whose IncomeNo equals the argument and unchecks every other entry, so
        /// a single selection is kept when numbers are unique.
        /// </summary>
        public void SetActive(string IncomeNo)
        {
            foreach (var o in each())
            { 
                if (o.IncomeNo == IncomeNo)
                {
                    o.IsCheck = true;
                }
                else
                {
                    o.IsCheck = false;
                }
        
            }
        }
    }
}
