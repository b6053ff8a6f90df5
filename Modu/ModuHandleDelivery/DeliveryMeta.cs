/*
 * One delivery order: the shops involved, the order type and amount, the customer's location and
 * address, and the chosen plan.
 */
using ModuBase;
using ModuHandleBase;

namespace ModuHandleDelivery
{
    // 配送单：Delivery_OrderInfo
    public class DeliveryMeta : BaseMeta
    {
        public string ShopNo { get; set; } = "";
        public string PreShopNo { get; set; } = "";
        public ExchType ExchType { get; set; }
        public double Consume { get; set; }
        public string UserLocation { get; set; } = "";
        public string UserAddress { get; set; } = "";
        public string PlanNo { get; set; } = "";
        public string TradeNo { get; set; } = "";
    }
}
