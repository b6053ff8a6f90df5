/*
 * Holds the stored-value payment rows, each linked to its source record plus the card, holder and
 * amount details. The list can be appended to, replaced by one row, cleared, or searched and
 * trimmed by row ID. Card-number lookups tell whether a card is already present. GetItemData
 * collects the values of each linked source record, in list order, for passing on.
 */
using ModuBase;
using System.Linq;

namespace DaltaTorPay.Extend
{
    // 储值支付实体
    class BalanceEntityMeta : BaseMeta
    {
        public BaseMetaList<ItemMeta> ItemList { get; set; }

        public BalanceEntityMeta()
        {
            ItemList = new BaseMetaList<ItemMeta>();
        }

        public vmap GetItemData()
        {
            vmap KeyList = new vmap();
            foreach (ItemMeta Bill in ItemList.each())
            {
                KeyList.Add(Bill.Item.GetValue());
            }

            return KeyList;
        }

        /// <summary>
        /// Matches on card number, not row ID, so it checks for a duplicate card rather than a
        /// duplicate row.
        /// </summary>
        public bool IsExist(string CardNo)
        {
            if (ItemList.Where(s => s.CardNo == CardNo).size() > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Replaces every existing row, leaving exactly one.
        /// </summary>
        public void Set(ItemMeta Item)
        {
            ItemList.clear();
            ItemList.Add(Item);
        }

        public void Clear()
        {
            ItemList.clear();
        }

        public void Add(ItemMeta Item)
        {
            ItemList.Add(Item);
        }

        /// <summary>
        /// Removes every row whose ID matches.
        /// </summary>
        public void Del(string ID)
        {
            ItemList.RemoveWhere(s => s.ID == ID);
        }


        public ItemMeta Get(string ID)
        {
            return ItemList.FindItem(s => s.ID == ID);
        }

        //一条储值记录实体
        public class ItemMeta : BaseMeta
        {
            public BaseMeta Item { get; set; }
            public string ID { get; set; }
            public string CardNo { get; set; }
            public string Name { get; set; }
            public string Mobile { get; set; }
            public double Balance { get; set; }
            public double Score { get; set; }
            public double PayAmt { get; set; }
            public ItemMeta() { }
            /// <summary>
            /// This constructor assigns a fresh row ID. The parameterless one leaves ID unset, so
            /// Del and Get cannot find that row by ID.
            /// </summary>
            public ItemMeta(BaseMeta Item)
            {
                ID = sys.GetSID("");
                this.Item = Item;
            }
        }

    }
}
