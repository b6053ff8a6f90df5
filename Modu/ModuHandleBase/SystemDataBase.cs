/*
 * Reads a table's rows filtered only on the condition columns it was built with; GetWhere exposes
 * those columns for a caller to offer.
 */
using ModuBase;
using ModuData;

namespace ModuHandleBase
{
    // 系统数据：一张资料表的行，可按条件列筛选（分析报表的“关联”数据集）
    public class SystemDataBase
    {
        private BaseDB m_DB;
        private string m_Table;
        private smap m_Where;

        public SystemDataBase(ConnectManag Connect, string Table, smap Where)
        {
            m_DB = Connect.GetServerDB();
            m_Table = Table;
            m_Where = Where;
        }

        // 条件列 → 名称
        public smap GetWhere()
        {
            return m_Where;
        }

        // Value：条件列 → 逗号分隔的值，空为不限
        public vmap GetData(smap Value)
        {
            DBWhere Where = new DBWhere();
            // Keys that are not among the condition columns are skipped, and so are empty values;
            // with no conditions left, the whole table is returned.
            foreach (var Item in Value.each()) if (m_Where.find(Item.Key) && Item.Value != "") Where.AddIn(Item.Key, Item.Value);
            return m_DB.GetSqlTable(m_Table, Where);
        }
    }
}
