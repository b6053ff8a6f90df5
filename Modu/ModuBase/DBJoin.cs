/*
 * Builds one SELECT that inner-joins tables in the order they were added. Table i gets alias t{i}:
 * t0 is the FROM table, and each later table joins where its Key equals t0's JoinKey. Columns and
 * per-table conditions are rendered with that table's alias. All condition parameters go into the
 * single list the caller passes, so their names stay distinct across tables.
 */
using System.Collections.Generic;
using MySqlConnector;

namespace ModuBase
{
    // 多表内连接：后加的表按 Key 连到第一张表
    public class DBJoin
    {
        private class TabMeta
        {
            public string Table;
            public string Cols;
            public string Key;
            public DBWhere Where;
            public string JoinKey;
        }

        private List<TabMeta> m_List = new List<TabMeta>();

        // Cols 逗号分隔（"" 不取列），JoinKey 为第一张表对应的列（null 同 Key）
        public void AddTab(string Table, string Cols, string Key, DBWhere Where, string JoinKey)
        {
            m_List.Add(new TabMeta() { Table = Table, Cols = Cols, Key = Key, Where = Where, JoinKey = JoinKey ?? Key });
        }

        internal string ToSql(List<MySqlParameter> Param)
        {
            vstring Cols = new vstring();
            vstring Where = new vstring();
            string From = "";
            for (int i = 0; i < m_List.Count; i++)
            {
                TabMeta Tab = m_List[i];
                string Alias = "t" + i;
                foreach (string Col in sys.separ(Tab.Cols, ',')) Cols.Add(BaseDB.GetName(Alias, Col.Trim()));
                if (i == 0) From = BaseDB.GetName(null, Tab.Table) + " " + Alias;
                else From += " INNER JOIN " + BaseDB.GetName(null, Tab.Table) + " " + Alias + " ON " + BaseDB.GetName(Alias, Tab.Key) + "=" + BaseDB.GetName("t0", Tab.JoinKey);
                string Text = Tab.Where == null ? "" : Tab.Where.ToSql(Alias, Param);
                if (Text != "") Where.Add(Text);
            }
            // When no table asks for columns, the result returns the first table's columns.
            if (Cols.Count == 0) Cols.Add("t0.*");
            return "SELECT " + Cols.ToStr(",") + " FROM " + From + (Where.Count > 0 ? " WHERE " + Where.ToStr(" AND ") : "");
        }
    }
}
