/*
 * Reads and writes one table's rows through the server DB of the given connection. SaveData first
 * loads the table's column list, once per instance. It then fills an auto-number if one is needed,
 * drops keys that are not columns, and builds an insert, or an update by the old key. DelData
 * builds a delete by key. In both methods, Call can add statements to the same DBSql before it
 * runs, and a false result from Call stops the run.
 */
using System;
using System.Linq;
using ModuBase;
using ModuData;

namespace ModuBind
{
    // 单表绑定：按主键读、增、改、删一张表的行；只写表里有的列
    public class TableBind
    {
        public string Table;
        public string Kay;              //主键
        public string NameKay;          //名称列
        public string ParentKay = "";   //上级键（树）
        public string AutoNo = "";      //自动编号的列
        private BaseDB m_DB;
        private vstring m_Column;

        public TableBind(string Table, string Kay, ConnectManag Connect) : this(Table, Kay, "", Connect)
        {
        }

        public TableBind(string Table, string Kay, string NameKay, ConnectManag Connect)
        {
            this.Table = Table;
            this.Kay = Kay;
            this.NameKay = NameKay;
            m_DB = Connect.GetServerDB();
        }

        public void SetParentKey(string Kay)
        {
            ParentKay = Kay;
        }

        public void SetAutoNo(string Kay)
        {
            AutoNo = Kay;
        }

        public vmap GetData(DBWhere Where = null, string Order = null)
        {
            // Without an order, rows are sorted by the primary key.
            return m_DB.GetSqlTable(Table, Where, Order ?? Kay);
        }

        // 保存一行：OldKay 为空时新增（自动编号写回 Data），否则按 OldKay 更新；Call 追加语句，返回 false 时放弃
        public bool SaveData(smap Data, string OldKay, Func<DBSql, bool> Call)
        {
            // The column list is cached on first save, so columns added to the table later are not
            // seen by this instance.
            if (m_Column == null) m_Column = m_DB.GetSqlQuery("SHOW COLUMNS FROM " + BaseDB.GetName(null, Table), null).Tovstring("Field");
            if (OldKay == "" && AutoNo != "" && Data[AutoNo] == "")
            {
                // The next number is the maximum over the whole table plus one, or 1 for an empty
                // table; e.g. existing 3 and 7 give 8. It is written into Data, so the caller sees
                // the new number.
                Data[AutoNo] = (GetData().Select(s => s[AutoNo].ToInt()).DefaultIfEmpty(0).Max() + 1).ToStr();
            }
            smap Row = new smap();
            // Keys in Data that are not table columns are dropped without error.
            foreach (var Item in Data.each()) if (m_Column.find(Item.Key)) Row.Add(Item.Key, Item.Value);
            DBSql Sql = new DBSql();
            if (OldKay == "") Sql.AddInsert(Table, Row);
            else Sql.AddUp(Table, Row, new DBWhere(Kay, OldKay));
            // && short-circuits: when Call returns false, nothing is executed.
            return Call(Sql) && m_DB.ExecyteSQL(Sql, true);
        }

        public bool DelData(smap Data, Func<DBSql, bool> Call)
        {
            DBSql Sql = new DBSql();
            // The row is deleted by its primary key value only.
            Sql.AddDel(Table, new DBWhere(Kay, Data[Kay]));
            return Call(Sql) && m_DB.ExecyteSQL(Sql, true);
        }
    }
}
