/*
 * Adds GetList to TableInfo, which returns the whole table ordered by key as a TList. The
 * constructor keeps its own copies of the database, table and key because GetList needs them here.
 */
using ModuBase;

namespace ModuHandleBase
{
    // 编码表，可取全表为列表 TList
    public class TableList<T, TList> : TableInfo<T> where T : BaseMeta, new() where TList : BaseMetaList<T>, new()
    {
        private BaseDB m_DB;
        private string m_Table;
        private string m_Kay;

        public TableList(BaseDB DB, string Table, string Kay, string Name) : base(DB, Table, Kay, Name)
        {
            m_DB = DB;
            m_Table = Table;
            m_Kay = Kay;
        }

        public TList GetList()
        {
            TList List = new TList();
            List.AddRange(m_DB.GetSqlTable(m_Table, null, m_Kay));
            return List;
        }
    }
}
