/*
 * Supplies delivery fee text for plans and a handler object for a plan number.
 */
using ModuBase;
using ModuData;
using ModuInterDelivery;

namespace ModuHandleDelivery
{
    // 配送费与配送平台
    public class DeliveryHandle
    {
        private BaseDB m_DB;

        public DeliveryHandle(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        // 可用方案 → 配送费文字
        public smap GetDeliverFee(DeliveryMeta Deliver, vmap ProdList)
        {
            // A null condition reads every plan, mapped from PlanNo to DeliverFee.
            vmap Plan = m_DB.GetSqlTable("Delivery_PlanInfo", null, "PlanNo");
            return Plan.Tosmap("PlanNo", "DeliverFee");
        }

        public DeliveryBase GetHandle(string PlanNo)
        {
            // Each call creates a new handler for the given plan number.
            return new DeliveryPlatHandle(PlanNo);
        }
    }
}
