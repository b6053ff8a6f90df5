/*
 * Looks up key-customer records in Chie_Info by shop, by number, or by a free-text search. Every
 * result is sorted by ChieNo, except the single-record lookup.
 */
using ModuBase;
using ModuData;

namespace ModuHandleChie
{
    // 大客户：Chie_Info
    public class ChieOpera
    {
        private BaseDB m_DB;

        public ChieOpera(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        public ChieInfoList GetShopChieList(string ShopNo)
        {
            return new ChieInfoList(m_DB.GetSqlTable("Chie_Info", new DBWhere("ShopNo", ShopNo), "ChieNo"));
        }

        // 按编号、名称、电话查找；ShopNo 为空时不限门店
        public ChieInfoList QueryChieList(string Search, string ShopNo)
        {
            // The three like-conditions are grouped and joined with OR, so a match on any one
            // field is enough. The optional shop condition is then added outside that group.
            DBWhere Find = new DBWhere();
            Find.AddLike("ChieNo", Search);
            Find.AddLike("ChieName", Search);
            Find.AddLike("Mobile", Search);
            DBWhere Where = new DBWhere();
            Where.AddOR(Find);
            if (ShopNo != "") Where.Add("ShopNo", ShopNo);
            return new ChieInfoList(m_DB.GetSqlTable("Chie_Info", Where, "ChieNo"));
        }

        public ChieInfoMeta GetAllChieInfo(string ChieNo)
        {
            // Only the first matching row is returned.
            return new ChieInfoList(m_DB.GetSqlTable("Chie_Info", new DBWhere("ChieNo", ChieNo))).GetTop();
        }
    }
}
