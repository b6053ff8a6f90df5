// 替身（stand-in）：同城配送平台。没有平台：不认得任何配送单，取消一律拒绝（返回 false，LastErr 说明）
namespace StandIn
{
    public class DeliveryPlatform
    {
        public string LastErr = "";

        public DeliveryPlatform(string PlanNo)
        {
        }

        public bool CancelOrder(string TradeNo)
        {
            LastErr = "配送平台不可用：没有配送单 " + TradeNo;
            return false;
        }
    }
}
