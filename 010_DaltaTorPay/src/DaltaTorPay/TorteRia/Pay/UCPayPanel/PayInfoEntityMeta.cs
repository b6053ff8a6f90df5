/*
 * Payment panel entity that holds one row per entered payment, the amount still due and the manual
 * discount state. SetPayList rebuilds the rows from a PayList each time it is called. It keeps the
 * previously selected row selected by matching a key made of PayNo and PayInfo.
 */
using ModuBase;
using ModuHandlePay;

namespace DaltaTorPay
{
    /// <summary>
    /// 实体:支付操作
    /// </summary>
    internal class PayInfoEntityMeta : BaseMeta
    {
        /// <summary>
        /// 实体:支付操作
        /// </summary>
        public class PayItemMeta : BaseMeta
        {
            public PayMeta PayData;

            public string PayNo { get; set; }

            public string PayName { get; set; }

            public double PayAmt { get; set; }

            public int Row { get; set; }

            public bool IsLast { get; set; }

            public bool IsSelect { get; set; }

            //---------------------------------------

            public PayItemMeta()
            {
            }

            public PayItemMeta(PayMeta PayItem)
            {
                // PayData is kept because GetItemKay reads PayInfo from it.
                PayData = PayItem;
                SetValue(PayItem.GetValue());
            }

            public string GetItemKay()
            {
                // Joins PayNo and PayInfo with "|", for example "0|" when PayInfo is null, so two
                // rows with the same PayNo but different PayInfo stay distinct.
                return PayNo + "|" + (PayData.PayInfo == null ? "" : PayData.PayInfo);
            }
        }

        /// <summary>
        /// 列表:组合支付实体
        /// </summary>
        public class PayItemList : BaseMetaList<PayItemMeta>
        {
            public PayItemList() { }

            public PayItemList(PayList PayList)
            {
                // Rows are numbered from 0 in PayList order. Only the final row gets IsLast, and
                // an empty list marks none.
                int Row = 0;
                foreach (PayMeta PayItem in PayList.each())
                {
                    PayItemMeta Item = new PayItemMeta(PayItem);
                    Item.Row = Row++;
                    Add(Item);
                }

                if (size() > 0)
                {
                    GetLast().IsLast = true;
                }
            }

            public string GetSelect()
            {
                // Returns the key of the first selected row, or "" when nothing is selected.
                PayItemMeta Item = Where(s => s.IsSelect).GetTop();
                if (Item == null) return "";

                return Item.GetItemKay();
            }

            public void SetSelect(string Kay)
            {
                // An empty key leaves the current flags untouched, which is also what happens
                // after a rebuild with no previous selection.
                if (Kay == "") return;

                // All flags are cleared first, so a key that no longer matches any row ends with
                // nothing selected.
                ForEach(s => s.IsSelect = false);

                PayItemMeta Item = Where(s => s.GetItemKay() == Kay).GetTop();
                if (Item == null) return; 
                Item.IsSelect = true;
            }
        }

        public PayItemList PayList { get; set; }

        public double PayMust { get; set; }

        /// <summary>
        /// True only for a positive amount due; zero or a negative amount means nothing is due.
        /// </summary>
        public bool IsPayMust => PayMust > 0;

        public double ManualFloat { get; set; }

        public bool IsManualDisc { get; set; }

        public void SetPayList(PayList PayList)
        {
            // The key is read before the list is replaced. A row selected as "1|X" is then
            // selected again if the new PayList still contains it.
            string Kay = "";
            if (this.PayList != null) Kay = this.PayList.GetSelect();

            this.PayList = new PayItemList(PayList);
            this.PayList.SetSelect(Kay);
        }

        //--------------------------------------

        public PayInfoEntityMeta()
        {
        }
    }
}
