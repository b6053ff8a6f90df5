/*
 * Lists delivery plans a shop may use and maps delivery state codes to display text.
 */
using ModuBase;
using ModuData;

namespace ModuHandleDelivery
{
    // 配送方案：Delivery_PlanInfo（ShopInfo 可用门店，逗号分隔，空为全部）
    public class DeliveryOpera
    {
        private BaseDB m_DB;

        public DeliveryOpera(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        public DeliveryPlanList GetPlanList(string ShopNo, int SourceType, vstring ProdNo)
        {
            vmap Data = m_DB.GetSqlTable("Delivery_PlanInfo", null, "PlanNo");
            // The plan is kept when ShopInfo is empty or lists the shop. For example, "S01,S02"
            // keeps S02 and drops S03.
            return new DeliveryPlanList(Data.Where(s => s["ShopInfo"] == "" || sys.separ(s["ShopInfo"], ',').find(ShopNo)));
        }

        public static smap GetStateMap()
        {
            // The state codes are 0 to 3, as text keys.
            return new smap("0", "待配送", "1", "配送中", "2", "已送达", "3", "已取消");
        }
    }
}
