/*
 * Reads manufacturers and the products they make. VenderInfo serves lookups over all manufacturer
 * rows.
 */
using ModuBase;
using ModuData;
using ModuHandleBase;

namespace ModuHandlePurc
{
    // 厂家：Purc_VenderInfo、Purc_VenderProd
    public class PurcVenderOpera
    {
        private BaseDB m_DB;

        public TableInfo<BaseMeta> VenderInfo;

        public PurcVenderOpera(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
            VenderInfo = new TableInfo<BaseMeta>(m_DB, "Purc_VenderInfo", "VenderNo", "VenderName");
        }

        // 生产该商品的在用厂家（VenderNo、VenderName）
        public vmap GetProdVenderList(string ProdNo)
        {
            // Works in two steps. First it collects the manufacturer numbers linked to the
            // product; then it selects the manufacturers in that set with Disable = 0, ordered by
            // VenderNo.
            DBWhere Where = new DBWhere("VenderNo", m_DB.GetSqlTable("Purc_VenderProd", "VenderNo", new DBWhere("ProdNo", ProdNo), null).Tovstring("VenderNo"));
            Where.Add("Disable", "0");
            return m_DB.GetSqlTable("Purc_VenderInfo", "VenderNo,VenderName", Where, "VenderNo");
        }
    }
}
