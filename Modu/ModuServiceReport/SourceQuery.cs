/*
 * Builds one grouped SUM query from a ReportQuery's active mode and filters it with the query
 * bar's values. It runs the query on the server database and, when the mode groups by ShopNo, adds
 * ShopName to each row.
 */
using ModuBase;
using ModuData;
using ModuHandleBase;

namespace ModuServiceReport
{
    // 执行主从表汇总；有 ShopNo 列时补 ShopName
    public class SourceQuery
    {
        private BaseDB m_DB;
        private ShopOpera m_ShopOpera;
        private ReportQuery m_Join;

        public SourceQuery(ConnectManag Connect, ReportQuery Join)
        {
            m_DB = Connect.GetServerDB();
            m_ShopOpera = new ShopOpera(Connect);
            m_Join = Join;
        }

        // 条件取 WhereMaster 列的非空值：有 Kay+"End" 为区间，否则为逗号分隔的任一值
        public vmap GetData(smap Where)
        {
            vstring Group = sys.separ(m_Join.Group[m_Join.Kay], ',');
            string Fields = string.Join(",", Group.ConvertAll(s => "m." + s)) + ",d." + m_Join.Column[m_Join.Kay];
            // Example: group ShopNo,OptDate, column ProdNo and Sum Qty give SELECT
            // m.ShopNo,m.OptDate,d.ProdNo,SUM(d.Qty) Qty, grouped and ordered by those three
            // fields. WHERE 1=1 lets every filter start with AND.
            string Sql = "SELECT " + Fields + ",SUM(d." + m_Join.Sum + ") " + m_Join.Sum + " FROM " + m_Join.Master + " m JOIN " + m_Join.Detail + " d ON d.SID=m.SID WHERE 1=1";
            foreach (string Kay in m_Join.WhereMaster)
            {
                // The @ names are entries of Where, which GetSqlQuery receives along with the SQL.
                // FIND_IN_SET matches any value in a comma list.
                if (Where[Kay + "End"] != "") Sql += " AND m." + Kay + " BETWEEN @" + Kay + " AND @" + Kay + "End";
                else if (Where[Kay] != "") Sql += " AND FIND_IN_SET(m." + Kay + ", @" + Kay + ")";
            }
            vmap Data = m_DB.GetSqlQuery(Sql + " GROUP BY " + Fields + " ORDER BY " + Fields, Where);
            if (Group.find("ShopNo")) m_ShopOpera.ExtendShopInfo(Data, "ShopName", "ShopNo");
            return Data;
        }
    }
}
