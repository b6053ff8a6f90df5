/*
 * Holds the data behind the quick takeaway panel: today's waiting, to-pickup and refund order
 * lists, plus one summary row per take type. SetSummary reads the three lists, so they must be
 * assigned before it runs, as TakeOrderHandle.GetQuickEntity does.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using ModuBase;
using ModuInterTake;

namespace CalreZa.Take
{
    class QuickEntityMeta : BaseMeta
    {
        public class SummaryMeta : BaseMeta
        {
            public BuyTakeType TakeType { get; set; }
            public string TakeIcon { get { return TakeType.ToString(); } }
            public string TakeName { get { return BuyTakeOpera.GetTakeTypeMap()[TakeType.i()]; } }
            public int Wait { get; set; }
            public int Buy { get; set; }
            public int Refund { get; set; }
            public int Count { get; set; }
        }

        public BaseMetaList<SummaryMeta> SummaryList { get; set; }

        public OrderEntityList WaitList { get; set; }
        public OrderEntityList BuyList { get; set; }
        public OrderEntityList RefundList { get; set; }

        /// <summary>
        /// One row is made for each TakeCount entry. Count comes from the map, while Wait, Buy and
        /// Refund are counted from the lists. A map entry of 5 for a type with two of its orders in
        /// WaitList gives Count 5 and Wait 2.
        /// </summary>
        public void SetSummary(map<BuyTakeType, int> TakeCount)
        {
            SummaryList = new BaseMetaList<SummaryMeta>();
            foreach (KeyValuePair<BuyTakeType, int> Item in TakeCount.each())
            {
                QuickEntityMeta.SummaryMeta Meta = new SummaryMeta();
                Meta.TakeType = Item.Key;
                Meta.Count = Item.Value;
                Meta.Wait = WaitList.Where(s => s.TakeType == Meta.TakeType).size();
                Meta.Buy = BuyList.Where(s => s.TakeType == Meta.TakeType).size();
                Meta.Refund = RefundList.Where(s => s.TakeType == Meta.TakeType).size();
                SummaryList.Add(Meta);
            }
        }

        /// <summary>
        /// Searches WaitList, then BuyList, then RefundList and returns the first SID match, or
        /// null. An order in the buy state with a refund after-state is in both BuyList and
        /// RefundList, and it resolves to the BuyList entry.
        /// </summary>
        public OrderEntityMeta FindOrder(string SID)
        {
            foreach (OrderEntityMeta Item in WaitList.each())
            {
                if (Item.SID == SID) return Item;
            }

            foreach (OrderEntityMeta Item in BuyList.each())
            {
                if (Item.SID == SID) return Item;
            }

            foreach (OrderEntityMeta Item in RefundList.each())
            {
                if (Item.SID == SID) return Item;
            }

            return null;
        }
    }
}
