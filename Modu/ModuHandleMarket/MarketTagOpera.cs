/*
 * Lists the tag plans a shop may use. All Market_TagPlan rows are read in PlanNo order. A row is
 * kept when ShopInfo is empty or one of its comma-separated entries is ShopNo, so "S01,S02"
 * matches "S02".
 */
using ModuBase;
using ModuData;

namespace ModuHandleMarket
{
    // 订单标记：Market_TagPlan（ShopInfo 可用门店，逗号分隔，空为全部）
    public class MarketTagOpera
    {
        private BaseDB m_DB;

        public MarketTagOpera(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        public BaseMetaList<TagPlanMeta> GetTagList(string ShopNo)
        {
            vmap Data = m_DB.GetSqlTable("Market_TagPlan", null, "PlanNo");
            return new BaseMetaList<TagPlanMeta>(Data.Where(s => s["ShopInfo"] == "" || sys.separ(s["ShopInfo"], ',').find(ShopNo)));
        }
    }
}
