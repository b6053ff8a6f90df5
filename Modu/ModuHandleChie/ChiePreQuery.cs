/*
 * Lists unfinished customer pre-orders that involve a shop, sorted by FinTime, with the caller's
 * conditions added.
 */
using ModuBase;
using ModuData;

namespace ModuHandleChie
{
    // 客户预订查询：本店下单或本店送货、未完成（State 0）的
    public class ChiePreQuery
    {
        private BaseDB m_DB;

        public ChiePreQuery(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        public BaseMetaList<ChiePreMasterMeta> WaitOrderList(string ShopNo, DBWhere Where)
        {
            DBWhere Shop = new DBWhere("ShopNo", ShopNo);
            Shop.Add("FinShopNo", ShopNo);
            DBWhere Query = new DBWhere("State", "0");
            // ShopNo and FinShopNo form one OR group, so an order placed at this shop or finished
            // by it matches, and the State and caller conditions still apply to both.
            Query.AddOR(Shop);
            Query.Add(Where);
            return new BaseMetaList<ChiePreMasterMeta>(m_DB.GetSqlTable("Chie_PreMaster", Query, "FinTime"));
        }
    }
}
