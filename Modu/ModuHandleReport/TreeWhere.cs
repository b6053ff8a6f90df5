/*
 * Describes a report's tree-selection scope as one node kind and one key, both fixed by the
 * constructor.
 */
namespace ModuHandleReport
{
    // 报表的范围条件（树选择），如门店范围
    public class TreeWhere
    {
        public enum ItemType
        {
            Shop,
            Wares,
            Cust,
            Supply
        }

        public class ItemMeta
        {
            public ItemType Type;
            public string Kay;
        }

        private ItemMeta m_Item;

        public TreeWhere(ItemType Type, string Kay)
        {
            m_Item = new ItemMeta() { Type = Type, Kay = Kay };
        }

        /// <summary>
        /// Returns the stored ItemMeta itself, so edits to the returned object change this
        /// condition.
        /// </summary>
        public ItemMeta GetTreeItem()
        {
            return m_Item;
        }
    }
}
