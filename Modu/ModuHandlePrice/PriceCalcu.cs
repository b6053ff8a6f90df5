/*
 * Writes a purchase price onto each data row for a shop. Two lookup maps are loaded in full on
 * every call, the shop's confirmed receipts and all supplier prices, and then each row picks its
 * value with a fallback. The list overload converts to a table, prices it, and copies the one
 * field back.
 */
using ModuBase;
using ModuData;

namespace ModuHandlePrice
{
    // 商品价格计算
    public class PriceCalcu
    {
        private BaseDB m_DB;

        public PriceCalcu(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        // 价格 PriceType 写入 Field；PurcPrice 为门店最近一次确认到货的进价，没有时为该行供应商（SuppNo）的进货价，都没有为 0
        public void ExtendProdPrice(vmap Data, string ShopNo, string PriceType, string Kay, string Field)
        {
            // Reads every confirmed receipt of the shop; ascending OptTime is what lets the latest
            // price per product be the one kept.
            smap Price = m_DB.GetSqlQuery("SELECT d.ProdNo, d.Price FROM Purc_StorDetail d JOIN Purc_StorMaster m ON m.SID = d.SID WHERE m.ShopNo = @ShopNo AND m.InType = 0 AND m.State = 1 ORDER BY m.OptTime",
                                          new smap("ShopNo", ShopNo)).Tosmap("ProdNo", "Price");
            // Key example: supplier S1 and product P9 are stored under "S1,P9", which is the
            // string built below from the row.
            smap Supp = m_DB.GetSqlQuery("SELECT CONCAT(SuppNo, ',', ProdNo) AS Kay, Price FROM Purc_SuppProd", null).Tosmap("Kay", "Price");
            // Rows need a SuppNo column for the fallback; the receipt price wins whenever the
            // product has one.
            foreach (smap Row in Data.each()) Row[Field] = Price.Get(Row[Kay], Supp.Get(Row["SuppNo"] + "," + Row[Kay], "0"));
        }

        public void ExtendProdPrice<T>(BaseMetaList<T> List, string ShopNo, string PriceType, string Kay, string Field) where T : BaseMeta
        {
            vmap Data = List.ToVmap();
            ExtendProdPrice(Data, ShopNo, PriceType, Kay, Field);
            // Copies back by index, so the table rows must keep the list order; only Field is
            // written to each item.
            for (int i = 0; i < List.size(); i++) List[i].SetValue(new smap(Field, Data[i][Field]));
        }
    }
}
