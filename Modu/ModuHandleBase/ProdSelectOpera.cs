/*
 * Answers product-range questions from Dict_ProdSelect on the server database.
 */
using ModuBase;
using ModuData;

namespace ModuHandleBase
{
    // 商品范围：Dict_ProdSelect（RangeNo 下的商品）
    public class ProdSelectOpera
    {
        private BaseDB m_DB;
        private ProdOpera m_ProdOpera;

        public ProdSelectOpera(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
            m_ProdOpera = new ProdOpera(Connect);
        }

        public ProdList GetProdSelect(string RangeNo)
        {
            vstring ProdNo = m_DB.GetSqlTable("Dict_ProdSelect", "ProdNo", new DBWhere("RangeNo", RangeNo), "ProdNo").Tovstring("ProdNo");
            // Loads every product through ProdOpera and keeps those whose ProdNo is in the range,
            // so range entries missing from Dict_ProdInfo drop out.
            return m_ProdOpera.GetProdList().FilterKay(s => s.ProdNo, ProdNo);
        }

        public bool IsSelectExist(string ProdNo, string RangeNo)
        {
            DBWhere Where = new DBWhere("RangeNo", RangeNo);
            Where.Add("ProdNo", ProdNo);
            // Existence test: true when at least one row has both this RangeNo and this ProdNo.
            return m_DB.GetSqlTable("Dict_ProdSelect", "ProdNo", Where, null).size() > 0;
        }
    }
}
