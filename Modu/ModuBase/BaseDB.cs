/*
 * Runs MariaDB/MySQL queries and statements through MySqlConnector and returns each result set as
 * a vmap of smap rows, with every value turned into invariant text. Each query or batch opens its
 * own connection through Open, which also sets the session sql_mode, and closes it when done.
 * Table reads build SELECT text from a backtick-quoted table name, an optional column list and
 * order, and a DBWhere that appends its values as parameters; raw queries take @-named parameters
 * from an smap. ExecyteSQL runs a DBSql batch, optionally in one transaction, and returns false on
 * a database error.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using MySqlConnector;

namespace ModuBase
{
    // MariaDB 读写；表名、列名、排序来自代码，值一律参数化
    public class BaseDB
    {
        private string m_ConnectText;

        public BaseDB(string ConnectText)
        {
            m_ConnectText = ConnectText;
        }

        public vmap GetSqlTable(string Table, DBWhere Where, string Order = null)
        {
            return GetSqlTable(Table, null, Where, Order);
        }

        // Cols 为 null 或 "" 取全部列
        public vmap GetSqlTable(string Table, string Cols, DBWhere Where, string Order)
        {
            List<MySqlParameter> Param = new List<MySqlParameter>();
            // Table Sale with null Cols, no Where and Order "ID DESC" gives SELECT * FROM `Sale`
            // ORDER BY ID DESC.
            string Text = "SELECT " + (sys.IsNullOrEmpty(Cols) ? "*" : Cols) + " FROM " + GetName(null, Table);
            // The DBWhere fills Param as it renders; an empty condition adds no WHERE clause.
            string Cond = Where == null ? "" : Where.ToSql(null, Param);
            if (Cond != "") Text += " WHERE " + Cond;
            if (!sys.IsNullOrEmpty(Order)) Text += " ORDER BY " + Order;
            return Query(Text, Param);
        }

        public vmap GetSqlJOIN(DBJoin Join)
        {
            List<MySqlParameter> Param = new List<MySqlParameter>();
            return Query(Join.ToSql(Param), Param);
        }

        // 自写查询，参数 @名称 取自 Param
        public vmap GetSqlQuery(string Text, smap Param)
        {
            List<MySqlParameter> List = new List<MySqlParameter>();
            // Each key K becomes parameter @K, so a query using @ShopNo needs the key ShopNo; a
            // null map sends no parameters.
            if (Param != null) foreach (var Item in Param.each()) List.Add(new MySqlParameter("@" + Item.Key, Item.Value));
            return Query(Text, List);
        }

        public bool ExecyteSQL(DBSql Sql, bool Transaction)
        {
            using (MySqlConnection Connect = Open())
            {
                // Without a transaction each statement commits on its own, so a failure leaves the
                // earlier statements applied.
                MySqlTransaction Tran = Transaction ? Connect.BeginTransaction() : null;
                try
                {
                    foreach (DBSql.Statement Item in Sql.each())
                    {
                        using (MySqlCommand Command = new MySqlCommand(Item.Text, Connect, Tran))
                        {
                            Command.Parameters.AddRange(Item.Param.ToArray());
                            Command.ExecuteNonQuery();
                            Command.Parameters.Clear();
                        }
                    }
                    if (Tran != null) Tran.Commit();
                    return true;
                }
                catch (MySqlException Ex)
                {
                    // Only MySqlException is caught here; any other exception propagates, and
                    // disposing the connection then ends an open transaction without commit.
                    Console.Error.WriteLine("ExecyteSQL: " + Ex.Message);
                    if (Tran != null) Tran.Rollback();
                    return false;
                }
            }
        }

        private MySqlConnection Open()
        {
            MySqlConnection Connect = new MySqlConnection(m_ConnectText);
            Connect.Open();
            // 空串写入数值列时按 0 处理（非严格模式）
            using (MySqlCommand Command = new MySqlCommand("SET SESSION sql_mode='NO_ENGINE_SUBSTITUTION'", Connect)) Command.ExecuteNonQuery();
            return Connect;
        }

        private vmap Query(string Text, List<MySqlParameter> Param)
        {
            vmap Result = new vmap();
            using (MySqlConnection Connect = Open())
            using (MySqlCommand Command = new MySqlCommand(Text, Connect))
            {
                Command.Parameters.AddRange(Param.ToArray());
                using (MySqlDataReader Reader = Command.ExecuteReader())
                {
                    while (Reader.Read())
                    {
                        smap Row = new smap();
                        for (int i = 0; i < Reader.FieldCount; i++) Row.Add(Reader.GetName(i), ToText(Reader, i));
                        Result.Add(Row);
                    }
                }
            }
            return Result;
        }

        // 值转文本：NULL 为 ""，日期 yyyy-MM-dd[ HH:mm:ss]，数值不随区域
        private static string ToText(MySqlDataReader Reader, int Index)
        {
            if (Reader.IsDBNull(Index)) return "";
            object Value = Reader.GetValue(Index);
            if (Value is DateTime)
            {
                // A DATE column gives only the day part, while other date-time columns include
                // hours, minutes and seconds.
                string Format = Reader.GetDataTypeName(Index).ToUpper() == "DATE" ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss";
                return ((DateTime)Value).ToString(Format, CultureInfo.InvariantCulture);
            }
            if (Value is decimal) return ((decimal)Value).ToString(CultureInfo.InvariantCulture);
            // The round-trip format gives text that parses back to the same double.
            if (Value is double) return ((double)Value).ToString("R", CultureInfo.InvariantCulture);
            if (Value is float) return ((float)Value).ToString("R", CultureInfo.InvariantCulture);
            // Booleans become 1 and 0, the same as BaseExtend.ToStr.
            if (Value is bool) return (bool)Value ? "1" : "0";
            return Convert.ToString(Value, CultureInfo.InvariantCulture);
        }

        // 表名、列名加反引号；"*" 原样
        internal static string GetName(string Alias, string Name)
        {
            // Empty names and names containing a backtick are rejected, since a backtick would end
            // the quoting.
            if (sys.IsNullOrEmpty(Name) || Name.IndexOf('`') >= 0) throw new ArgumentException("非法名称：" + Name);
            string Text = Name == "*" ? "*" : "`" + Name + "`";
            // Alias s with Name ShopNo gives s.`ShopNo`, and Name * gives s.*.
            return Alias == null ? Text : Alias + "." + Text;
        }
    }
}
