/*
 * Finds where products are stored in a shop. It uses two queries: the location numbers that hold
 * any of the given products, then those locations' details limited to the shop.
 */
using ModuBase;
using ModuData;

namespace ModuHandleDepot
{
    // 库位：Depot_LocatInfo（门店的库位）、Depot_LocatProd（库位放的商品）
    public class DepotLocatOpera
    {
        private BaseDB m_DB;

        public DepotLocatOpera(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        // 门店放有这些商品的库位
        public DepotLocatInfoList GetProdLocat(string ShopNo, vstring ProdNo)
        {
            DBWhere Where = new DBWhere("ShopNo", ShopNo);
            // Locations holding the products in other shops are dropped by the ShopNo condition.
            Where.AddIn("LocatNo", m_DB.GetSqlTable("Depot_LocatProd", "LocatNo", new DBWhere("ProdNo", ProdNo), null).Tovstring("LocatNo"));
            return new DepotLocatInfoList(m_DB.GetSqlTable("Depot_LocatInfo", "LocatNo,LocatName", Where, "LocatNo"));
        }
    }
}
