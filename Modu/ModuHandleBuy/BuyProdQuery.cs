/*
 * Builds the shop's hot-product list. One SQL query sums ItemCnt per product over recent sale
 * lines, and each ProdNo is then resolved to full product info.
 */
using ModuBase;
using ModuData;
using ModuHandleBase;
using ModuHandleDict;

namespace ModuHandleBuy
{
    // 常用商品：本店近 30 天销量前 20 的在售商品（Buy_SaleDetail），BuyQty 为销量
    public class BuyProdQuery
    {
        private BaseDB m_DB;
        private ProdSearchOpera m_ProdSearch;

        public BuyProdQuery(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
            m_ProdSearch = new ProdSearchOpera(Connect, "", "");
        }

        public ProdList GetProdHot(string ShopNo)
        {
            vmap Hot = m_DB.GetSqlQuery("SELECT d.ProdNo, SUM(d.ItemCnt) AS BuyQty FROM Buy_SaleDetail d JOIN Buy_SaleMaster m ON m.SID = d.SID WHERE m.ShopNo = @ShopNo AND m.OptTime >= @Day GROUP BY d.ProdNo ORDER BY BuyQty DESC LIMIT 20", new smap("ShopNo", ShopNo, "Day", sys.GetDay(-30)));
            ProdList List = new ProdList();
            foreach (smap Row in Hot.each())
            {
                // Products that can't be found are skipped, so the list may hold fewer than 20;
                // the rest keep the query's descending BuyQty order.
                ProdMeta Prod = m_ProdSearch.FindProdInfo(Row["ProdNo"]);
                if (Prod == null) continue;
                Prod.BuyQty = Row["BuyQty"].ToDouble();
                List.Add(Prod);
            }
            return List;
        }
    }
}
