/*
 * Loads one delivery order by its SID into a DeliveryMeta.
 */
using ModuBase;
using ModuData;

namespace ModuHandleDelivery
{
    // 配送单：Delivery_OrderInfo
    public class DeliveryOrder
    {
        private BaseDB m_DB;

        public DeliveryOrder(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        public DeliveryMeta GetOrderInfo(string DeliverSID)
        {
            smap Info = m_DB.GetSqlTable("Delivery_OrderInfo", new DBWhere("SID", DeliverSID)).GetTop();
            // An unknown SID returns null.
            if (Info == null) return null;
            DeliveryMeta Meta = new DeliveryMeta();
            Meta.SetValue(Info);
            return Meta;
        }
    }
}
