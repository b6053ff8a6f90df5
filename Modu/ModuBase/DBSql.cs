/*
 * Collects INSERT, UPDATE, DELETE and hand-written statements, each with its own parameter list,
 * kept in the order they are added. Values go into parameters named by DBWhere.AddParam. Because
 * each Statement starts with an empty list, numbering restarts at @p0 for every statement.
 */
using System.Collections.Generic;
using MySqlConnector;

namespace ModuBase
{
    // 待执行的写入语句批
    public class DBSql
    {
        internal class Statement
        {
            public string Text;
            public List<MySqlParameter> Param = new List<MySqlParameter>();
        }

        private List<Statement> m_List = new List<Statement>();

        /// <summary>
        /// An empty Data adds nothing. A null or empty Where gives no WHERE clause, so the
        /// statement updates every row.
        /// </summary>
        public void AddUp(string Table, smap Data, DBWhere Where)
        {
            if (Data.size() == 0) return;
            Statement Sql = new Statement();
            vstring Set = new vstring();
            // SET values are numbered first: with two columns they are @p0 and @p1, and Where's
            // parameters continue from @p2.
            foreach (var Item in Data.each()) Set.Add(BaseDB.GetName(null, Item.Key) + "=" + DBWhere.AddParam(Sql.Param, Item.Value));
            Sql.Text = "UPDATE " + BaseDB.GetName(null, Table) + " SET " + Set.ToStr(",") + GetWhere(Where, Sql.Param);
            m_List.Add(Sql);
        }

        // 各行按自己的列插入
        public void AddInsert(string Table, vmap Data)
        {
            // Each row becomes its own statement, so rows may have different column sets, and
            // empty rows are skipped.
            foreach (smap Row in Data.each()) AddInsert(Table, Row);
        }

        public void AddInsert(string Table, smap Data)
        {
            if (Data.size() == 0) return;
            Statement Sql = new Statement();
            vstring Field = new vstring();
            vstring Value = new vstring();
            foreach (var Item in Data.each())
            {
                Field.Add(BaseDB.GetName(null, Item.Key));
                Value.Add(DBWhere.AddParam(Sql.Param, Item.Value));
            }
            Sql.Text = "INSERT INTO " + BaseDB.GetName(null, Table) + " (" + Field.ToStr(",") + ") VALUES (" + Value.ToStr(",") + ")";
            m_List.Add(Sql);
        }

        public void AddDel(string Table, DBWhere Where)
        {
            Statement Sql = new Statement();
            // As in AddUp, a null or empty Where leaves the DELETE with no WHERE clause.
            Sql.Text = "DELETE FROM " + BaseDB.GetName(null, Table) + GetWhere(Where, Sql.Param);
            m_List.Add(Sql);
        }

        public void Add(DBSql Sql)
        {
            // Appends the same Statement objects, not copies, and a null argument is ignored.
            if (Sql != null) m_List.AddRange(Sql.m_List);
        }

        // 自写语句，参数 @名称 取自 Param
        public void Add(string Text, smap Param)
        {
            Statement Sql = new Statement() { Text = Text };
            // Each parameter is named "@" plus its key and holds a string value. The text itself
            // is not inspected, so the names it uses must match the keys.
            if (Param != null) foreach (var Item in Param.each()) Sql.Param.Add(new MySqlParameter("@" + Item.Key, Item.Value));
            m_List.Add(Sql);
        }

        internal IEnumerable<Statement> each()
        {
            // Returns a copy, so statements added during a loop are not visited.
            return m_List.ToArray();
        }

        private static string GetWhere(DBWhere Where, List<MySqlParameter> Param)
        {
            string Text = Where == null ? "" : Where.ToSql(null, Param);
            return Text == "" ? "" : " WHERE " + Text;
        }
    }
}
