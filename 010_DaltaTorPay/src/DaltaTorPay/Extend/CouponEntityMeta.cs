/*
 * Holds the coupon payment rows, each linked to its source record plus coupon ID, type, title,
 * price and paid amount. Rows can be appended, replaced by a single row, or removed by row ID.
 * Coupon-ID lookups tell whether a coupon is already listed. GetItemData gathers the linked
 * records' values in list order.
 */
using ModuBase;
using System.Linq;


namespace DaltaTorPay.Extend
{
    // 券支付实体
    class CouponEntityMeta : BaseMeta
    {
        public BaseMetaList<ItemMeta> ItemList { get; set; }
        
        public CouponEntityMeta()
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
        /// Checks by coupon ID, so two rows of the same coupon count as present.
        /// </summary>
        public bool IsExist(string CouponID)
        {
            if (ItemList.Where(s => s.CouponID == CouponID).size() > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Clears the list first, so afterwards it holds only this row.
        /// </summary>
        public void Set(ItemMeta Item)
        {
            ItemList.clear();
            ItemList.Add(Item);
        }

        public void Add(ItemMeta Item)
        {
            ItemList.Add(Item);
        }

        public void Del(string ID)
        {
            ItemList.RemoveWhere(s => s.ID == ID);
        }

        //一条券记录实体
        public class ItemMeta : BaseMeta
        {
            public BaseMeta Item { get; set; }
            public string ID { get; set; }
            public string CouponID { get; set; }

            public string Type { get; set; }
            public string Title { get; set; }
            public double Price { get; set; }
            public double PayAmt { get; set; }
            public string TipInfo { get; set; }

            public ItemMeta() { }
            /// <summary>
            /// Gives the row a new ID used by Del. Rows built with the parameterless constructor
            /// have no ID.
            /// </summary>
            public ItemMeta(BaseMeta Item)
            {
                ID = sys.GetSID("");
                this.Item = Item;
            }
        }

    }
}
