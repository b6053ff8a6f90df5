/*
 * Collects a report's view options in the order they are added. Each item has a type, key, name
 * and an optional map of choices.
 */
using ModuBase;

namespace ModuHandleReport
{
    // 报表的视图与参数项：View 的 Info 为可选视图（汇总方式）
    public class MenuView
    {
        public enum ItemType
        {
            View,
            Look,
            Comb,
            Price,
            Unit
        }

        public class ItemMeta
        {
            public ItemType Type;
            public string Kay;
            public string Name;
            /// <summary>
            /// For View items, this holds the views to choose from (summary modes).
            /// </summary>
            public smap Info;
        }

        private vector<ItemMeta> m_List = new vector<ItemMeta>();

        public void Add(ItemType Type, string Kay, string Name, smap Info)
        {
            m_List.Add(new ItemMeta() { Type = Type, Kay = Kay, Name = Name, Info = Info });
        }

        public vector<ItemMeta> GetList()
        {
            return m_List;
        }
    }
}
