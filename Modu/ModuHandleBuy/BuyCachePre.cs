/*
 * Loads a shop's recent pre-order customers for quick reuse, and a single order's customer fields
 * by SID.
 */
using ModuBase;
using ModuData;

namespace ModuHandleBuy
{
    // 本店近期预订的顾客（Buy_PreMaster，近 30 天，每个电话取最近一单）
    public class BuyCachePre
    {
        private BaseDB m_DB;

        public BuyCachePre(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        public PreUserCacheList QueryPreList(string ShopNo)
        {
            DBWhere Where = new DBWhere("ShopNo", ShopNo);
            Where.Add("OptTime", sys.GetDay(-30), sys.GetDay() + " 23:59:59");
            vmap Data = m_DB.GetSqlTable("Buy_PreMaster", "SID,UserName,UserMobile,UserAddress", Where, "OptTime DESC");
            vmap Result = new vmap();
            // Rows come newest first, so the first row for each mobile is that customer's latest
            // order; e.g. two orders from one number keep only the later one.
            foreach (string Mobile in Data.Distinct("UserMobile").each()) Result.Add(Data.Where(s => s["UserMobile"] == Mobile).GetTop());
            return new PreUserCacheList(Result);
        }

        public PreUserCacheMeta GetOrderInfo(string SID)
        {
            return new PreUserCacheList(m_DB.GetSqlTable("Buy_PreMaster", "SID,UserName,UserMobile,UserAddress", new DBWhere("SID", SID), null)).GetTop();
        }
    }
}
