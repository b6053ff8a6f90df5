/*
 * Builds grouped SQL over order tables from a per-view field table that subclasses supply.
 * GetGroupField, GetSumField and GetWhereField list fields by Kind. GetData turns the chosen group
 * keys, sum keys and where values into one SELECT over GetFrom, passing the where values as
 * parameters.
 */
using ModuBase;
using ModuData;

namespace ModuHandleBI
{
    // 单据取数：按视图的字段表汇总单据；字段表行 Kay、Name、Sql（m 主表、d 明细的表达式）、Kind（G 汇总 S 求和 W 条件）
    public abstract class AnalyOrderBase
    {
        public enum FieldType
        {
            ComboChecked
        }

        protected BaseDB m_DB;

        protected AnalyOrderBase(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        public abstract smap GetView();

        public abstract BaseMetaList<AnalyOrderFieldMeta> GetParamField(DesignOrderView View);

        protected abstract vmap GetField(DesignOrderView View);

        protected abstract string GetFrom(DesignOrderView View);

        public smap GetGroupField(DesignOrderView View)
        {
            return GetField(View, "G").Tosmap("Kay", "Name");
        }

        public smap GetSumField(DesignOrderView View)
        {
            return GetField(View, "S").Tosmap("Kay", "Name");
        }

        public smap GetWhereField(DesignOrderView View)
        {
            return GetField(View, "W").Tosmap("Kay", "Name");
        }

        // Where：字段 → 逗号分隔的值，另有 字段+"End" 时为区间
        public vmap GetData(DesignOrderView View, vstring Group, vstring Sum, smap Where)
        {
            smap Param = new smap();
            vstring Column = new vstring(), GroupBy = new vstring(), Cond = new vstring();
            foreach (smap Field in GetField(View, "G").each())
            {
                // Group columns follow field-table order, not the order of Group.
                if (!Group.find(Field["Kay"])) continue;
                Column.Add(Field["Sql"] + " AS `" + Field["Kay"] + "`");
                GroupBy.Add(Field["Sql"]);
            }
            foreach (smap Field in GetField(View, "S").each())
            {
                if (Sum.find(Field["Kay"])) Column.Add("SUM(" + Field["Sql"] + ") AS `" + Field["Kay"] + "`");
            }
            // If no group or sum field was chosen, no query runs and the result is empty.
            if (Column.size() == 0) return new vmap();
            foreach (smap Field in GetField(View, "W").each())
            {
                string Kay = Field["Kay"];
                // An empty value adds no condition for that field.
                if (Where[Kay] == "") continue;
                Param.Add(Kay, Where[Kay]);
                // A plain value is a comma-separated list matched with FIND_IN_SET. When a
                // Kay+"End" entry is present, the pair becomes an inclusive BETWEEN. For example,
                // ShopNo "01,02" gives FIND_IN_SET(m.ShopNo, @ShopNo).
                if (!Where.find(Kay + "End")) { Cond.Add("FIND_IN_SET(" + Field["Sql"] + ", @" + Kay + ")"); continue; }
                Param.Add(Kay + "End", Where[Kay + "End"]);
                Cond.Add(Field["Sql"] + " BETWEEN @" + Kay + " AND @" + Kay + "End");
            }
            string Sql = "SELECT " + Column.ToStr(",") + " FROM " + GetFrom(View);
            if (Cond.size() > 0) Sql += " WHERE " + Cond.ToStr(" AND ");
            // Without group fields the query sums all matching rows into one row; with them, the
            // rows are also ordered by the same expressions.
            if (GroupBy.size() > 0) Sql += " GROUP BY " + GroupBy.ToStr(",") + " ORDER BY " + GroupBy.ToStr(",");
            return m_DB.GetSqlQuery(Sql, Param);
        }

        private vmap GetField(DesignOrderView View, string Kind)
        {
            // Kind can hold several letters, so "GW" counts as both a group field and a condition.
            return GetField(View).Where(s => s["Kind"].Contains(Kind));
        }
    }
}
