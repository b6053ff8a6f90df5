/*
 * Reads the held orders of the configured shop and rebuilds a held cart. GetProdBuyList restores
 * each row's values, parses the taste and pack text saved by BuyStayOrder, and attaches product
 * info again.
 */
using ModuBase;
using ModuConfig;
using ModuData;
using ModuHandleBase;
using ModuHandleDict;

namespace ModuHandleBuy
{
    // 本店挂单：Buy_StayMaster、Buy_StayDetail
    public class BuyStayQuery
    {
        private BaseDB m_DB;
        private ProdSearchOpera m_ProdSearch;

        public BuyStayQuery(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
            m_ProdSearch = new ProdSearchOpera(Connect, Config.ShopNo, "");
        }

        public BaseMetaList<StayMasterMeta> QueryStayList()
        {
            return new BaseMetaList<StayMasterMeta>(m_DB.GetSqlTable("Buy_StayMaster", new DBWhere("ShopNo", Config.ShopNo), "OptTime"));
        }

        public BuyDetailList GetDetailList(string SID)
        {
            // Returns the raw detail rows in PID order, without parsing the taste and pack data.
            return new BuyDetailList(m_DB.GetSqlTable("Buy_StayDetail", new DBWhere("SID", SID), "PID"));
        }

        // 挂起时的购物车：行、口味、套餐成员与商品资料
        public ProdBuyList GetProdBuyList(string SID)
        {
            ProdBuyList List = new ProdBuyList();
            foreach (smap Row in m_DB.GetSqlTable("Buy_StayDetail", new DBWhere("SID", SID), "PID").each())
            {
                ProdBuyMeta Item = new ProdBuyMeta();
                Item.SetValue(Row);
                // Empty text means nothing was saved, so the list stays unset.
                if (Row["TastData"] != "") Item.TastList = new ProdTastItemList(sys.stringTovmap(Row["TastData"]));
                if (Row["PackData"] != "") Item.PackProd = new PackProdList(sys.stringTovmap(Row["PackData"]));
                // Sale lines reload current product info from the shop's catalogue; other buy
                // types get a minimal pack product built from the saved row.
                Item.ProdItem = Item.BuyType == ProdBuyType.Sale ? m_ProdSearch.FindProdInfo(Item.ProdNo) : new ProdMeta() { ProdNo = Item.ProdNo, ProdName = Item.ProdName, Price = Item.Price, IsPack = true };
                List.Add(Item);
            }
            return List;
        }
    }
}
