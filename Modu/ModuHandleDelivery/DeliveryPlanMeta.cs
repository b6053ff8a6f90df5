/*
 * One delivery plan: number, name and channel.
 */
using ModuBase;

namespace ModuHandleDelivery
{
    // 配送方案：Delivery_PlanInfo
    public class DeliveryPlanMeta : BaseMeta
    {
        public string PlanNo { get; set; } = "";
        public string PlanName { get; set; } = "";
        public DeliveryChannel PlatType { get; set; }
    }
}
