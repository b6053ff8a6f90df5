/*
 * Looks up a code table by its key column and returns a key → name map, one name, or one whole row
 * copied into a new T.
 */
using ModuBase;

namespace ModuHandleBase
{
    // 编码表：按编号列 Kay 取名称列 Name 或整行
    public class TableInfo<T> where T : BaseMeta, new()
    {
        private BaseDB m_DB;
        private string m_Table;
        private string m_Kay;
        private string m_Name;

        public TableInfo(BaseDB DB, string Table, string Kay, string Name)
        {
            m_DB = DB;
            m_Table = Table;
            m_Kay = Kay;
            m_Name = Name;
        }

        // 编号 → 名称
        public smap GetMap()
        {
            // Selects only the key and name columns, ordered by key.
            return m_DB.GetSqlTable(m_Table, m_Kay + "," + m_Name, null, m_Kay).Tosmap(m_Kay, m_Name);
        }

        public string GetName(string Kay)
        {
            smap Info = m_DB.GetSqlTable(m_Table, m_Name, new DBWhere(m_Kay, Kay), null).GetTop();
            return Info == null ? "" : Info[m_Name];
        }

        // 没有为 null
        public T GetInfo(string Kay)
        {
            // All columns are read, then SetValue copies them into a fresh T, which is why T needs
            // a parameterless constructor.
            smap Info = m_DB.GetSqlTable(m_Table, new DBWhere(m_Kay, Kay)).GetTop();
            if (Info == null) return null;
            T Meta = new T();
            Meta.SetValue(Info);
            return Meta;
        }
    }
}
