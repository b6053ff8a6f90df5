/*
 * Narrows an order query to orders whose detail table contains given products.
 */
using ModuBase;
using ModuData;

namespace ModuServiceControl
{
    // 按商品过滤单据：明细表 Table 中含这些商品的单据 SID
    public class SelectProdExists
    {
        private BaseDB m_DB;
        private string m_Table;

        public SelectProdExists(ConnectManag Connect, string Table)
        {
            m_DB = Connect.GetServerDB();
            m_Table = Table;
        }

        public void AddWhere(DBWhere Where, vstring ProdNo)
        {
            // DISTINCT drops repeated SIDs. For example, detail rows for A and B in orders 5 and 7
            // restrict Where to SID 5 and 7.
            Where.AddIn("SID", m_DB.GetSqlTable(m_Table, "DISTINCT SID", new DBWhere("ProdNo", ProdNo), null).Tovstring("SID"));
        }
    }
}
