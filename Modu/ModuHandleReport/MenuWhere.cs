/*
 * Collects a report's query conditions in the order they are added, as date ranges, combo boxes or
 * multi-selects. A date range item stands for two values, Kay and Kay+"End", and a combo box
 * carries its choices in Info.
 */
using ModuBase;
using ModuHandleBase;
using ModuServiceReport;

namespace ModuHandleReport
{
    // 报表的查询条件：日期区间取 Kay 与 Kay+"End"；MultiSelect 项的各键在 ManyList
    public class MenuWhere
    {
        public enum ItemType
        {
            DateRange,
            ComboBox,
            MultiSelect
        }

        public class ItemMeta : BaseMeta
        {
            public ItemType Type { get; set; }
            public string Kay { get; set; }
            public string Name { get; set; }
            public smap Info;
            /// <summary>
            /// Sub-items of a MultiSelect. It starts empty, so every item has a list to add to.
            /// </summary>
            public BaseMetaList<ItemMeta> ManyList = new BaseMetaList<ItemMeta>();
        }

        private vector<ItemMeta> m_List = new vector<ItemMeta>();

        public void AddDateRange(string Kay, string Name)
        {
            m_List.Add(new ItemMeta() { Type = ItemType.DateRange, Kay = Kay, Name = Name });
        }

        public void AddComboBox(string Kay, string Name, smap Info)
        {
            m_List.Add(new ItemMeta() { Type = ItemType.ComboBox, Kay = Kay, Name = Name, Info = Info });
        }

        // 审核状态：单据主表的 AuditFlag
        public void Add(WhereType Type)
        {
            // Adds the audit state combo box on AuditFlag, with its choices from
            // HandleOpera.GetAuditStateMap.
            AddComboBox("AuditFlag", "审核状态", HandleOpera.GetAuditStateMap());
        }

        public vector<ItemMeta> GetList()
        {
            return m_List;
        }
    }
}
