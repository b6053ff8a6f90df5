/*
 * Reads and changes product stock per depot. Both readers go through GetStore, which adds the
 * product filter to the given condition and sums stock per product; GetStoreSql only builds the
 * statements, which the caller runs.
 */
using ModuBase;
using ModuData;

namespace ModuHandleBase
{
    // 库存：Depot_ProdStore，仓库 DepNo 中商品的数量（基本单位）
    public class StoreOprea
    {
        private BaseDB m_DB;

        public StoreOprea(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        // 门店各仓库存合计写入 Field
        public void ExtendShopStore(string ShopNo, vmap Data, string Kay, string Field)
        {
            smap Store = GetStore(new DBWhere("ShopNo", ShopNo), Data.Tovstring(Kay));
            // Products with no stock row get "0" rather than a missing value.
            foreach (smap Row in Data.each()) Row[Field] = Store.Get(Row[Kay], "0");
        }

        // 商品编号 → 仓库 DepNo 的库存
        public smap GetDepotStore(string DepNo, vstring ProdNo)
        {
            return GetStore(new DBWhere("DepNo", DepNo), ProdNo);
        }

        private smap GetStore(DBWhere Where, vstring ProdNo)
        {
            Where.AddIn("ProdNo", ProdNo);
            smap Result = new smap();
            foreach (smap Row in m_DB.GetSqlTable("Depot_ProdStore", "ProdNo,StoreQty", Where, null).each())
            {
                // Rows for the same product are added up; e.g. a shop with two depots holding 3
                // and 2 gives 5.
                Result[Row["ProdNo"]] = (Result[Row["ProdNo"]].ToDouble() + Row["StoreQty"].ToDouble()).ToStr();
            }
            return Result;
        }

        // 库存增减语句：商品 → 数量（负为减）
        public DBSql GetStoreSql(string ShopNo, string DepNo, map<string, double> ProdQty)
        {
            DBSql Sql = new DBSql();
            foreach (var Item in ProdQty.each())
            {
                // When a row with the same unique key exists, StoreQty is changed by Qty;
                // otherwise a new row is inserted with Qty as the stock.
                Sql.Add("INSERT INTO Depot_ProdStore (DepNo, ProdNo, ShopNo, StoreQty) VALUES (@DepNo, @ProdNo, @ShopNo, @Qty) ON DUPLICATE KEY UPDATE StoreQty = StoreQty + @Qty",
                        new smap("DepNo", DepNo, "ProdNo", Item.Key, "ShopNo", ShopNo, "Qty", Item.Value.ToStr()));
            }
            return Sql;
        }
    }
}
