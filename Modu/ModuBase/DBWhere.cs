/*
 * Holds condition items and renders them as SQL text plus MySqlParameter entries. Top-level items
 * are joined with AND, and an AddOR item renders its group's items with OR inside parentheses,
 * recursively. Each value becomes a parameter named from the current length of the shared list, so
 * several DBWhere objects rendered into one list never clash. Example: with an empty list,
 * Add("a", 1) followed by AddOR of b=2 and c=3 renders a = @p0 AND (b = @p1 OR c = @p2), with
 * column names formatted by BaseDB.GetName.
 */
using System;
using System.Collections.Generic;
using MySqlConnector;

namespace ModuBase
{
    // 查询条件：各项 AND，AddOR 的组内 OR；值一律走参数
    public class DBWhere
    {
        private class Item
        {
            public string Field;
            public string Type;                 // = / BETWEEN / IN / LIKE / OR
            public vstring Value;
            public DBWhere Group;
        }

        private List<Item> m_List = new List<Item>();

        public DBWhere()
        {
        }

        public DBWhere(string Field, string Value)
        {
            Add(Field, Value);
        }

        public DBWhere(string Field, vstring Value)
        {
            AddIn(Field, Value);
        }

        public void Add(string Field, object Value)
        {
            // The value is stored as text, so its parameter is sent as a string.
            m_List.Add(new Item() { Field = Field, Type = "=", Value = new vstring(BaseExtend.ToStr(Value)) });
        }

        // 区间（含两端）
        public void Add(string Field, string From, string To)
        {
            m_List.Add(new Item() { Field = Field, Type = "BETWEEN", Value = new vstring(From, To) });
        }

        public void Add(DBWhere Where)
        {
            // Copies the other object's current items into this one, so items later added to Where
            // are not seen here. A null argument is ignored.
            if (Where != null) m_List.AddRange(Where.m_List);
        }

        public void AddIn(string Field, vstring Value)
        {
            // Copies the values, so later changes to the caller's vstring do not affect this
            // condition.
            m_List.Add(new Item() { Field = Field, Type = "IN", Value = new vstring(Value.ToArray()) });
        }

        // 逗号分隔
        public void AddIn(string Field, string Value)
        {
            AddIn(Field, sys.separ(Value, ','));
        }

        public void AddIn(string Field, params Enum[] Value)
        {
            vstring List = new vstring();
            foreach (Enum Item in Value) List.Add(sys._i(Item));
            AddIn(Field, List);
        }

        public void AddLike(string Field, string Value)
        {
            // Matches Value anywhere in the column, and a % or _ inside Value still acts as a LIKE
            // wildcard.
            m_List.Add(new Item() { Field = Field, Type = "LIKE", Value = new vstring("%" + Value + "%") });
        }

        // 组内各项 OR，整组与其它条件 AND
        public void AddOR(DBWhere Where)
        {
            // The group is kept by reference, so items added to it later are rendered too. An
            // empty or null group is dropped, so no empty "()" appears.
            if (Where != null && Where.m_List.Count > 0) m_List.Add(new Item() { Type = "OR", Group = Where });
        }

        public static DBWhere Merge(DBWhere Where1, DBWhere Where2)
        {
            // Neither input is changed, and null inputs are skipped.
            DBWhere Result = new DBWhere();
            Result.Add(Where1);
            Result.Add(Where2);
            return Result;
        }

        // 生成条件文本（无条件返回 ""），Alias 为表别名
        internal string ToSql(string Alias, List<MySqlParameter> Param)
        {
            return ToSql(Alias, Param, " AND ");
        }

        private string ToSql(string Alias, List<MySqlParameter> Param, string Separ)
        {
            vstring Text = new vstring();
            foreach (Item Info in m_List)
            {
                if (Info.Type == "OR")
                {
                    // Items inside the group share the same alias and parameter list, so the
                    // parameter numbering keeps rising.
                    Text.Add("(" + Info.Group.ToSql(Alias, Param, " OR ") + ")");
                    continue;
                }
                string Field = BaseDB.GetName(Alias, Info.Field);
                if (Info.Type == "IN")
                {
                    // An empty list renders 1=0, which matches no rows instead of producing an
                    // invalid IN ().
                    if (Info.Value.Count == 0) { Text.Add("1=0"); continue; }
                    vstring Name = new vstring();
                    foreach (string Value in Info.Value) Name.Add(AddParam(Param, Value));
                    Text.Add(Field + " IN (" + Name.ToStr(",") + ")");
                }
                else if (Info.Type == "BETWEEN")
                {
                    Text.Add(Field + " BETWEEN " + AddParam(Param, Info.Value[0]) + " AND " + AddParam(Param, Info.Value[1]));
                }
                else
                {
                    // Covers the "=" and "LIKE" items, each of which has one value.
                    Text.Add(Field + " " + Info.Type + " " + AddParam(Param, Info.Value[0]));
                }
            }
            return Text.ToStr(Separ);
        }

        internal static string AddParam(List<MySqlParameter> Param, string Value)
        {
            // Example: a list that already holds 2 parameters yields @p2.
            string Name = "@p" + Param.Count;
            Param.Add(new MySqlParameter(Name, Value));
            return Name;
        }
    }
}
