/*
 * Answers IsCancel by asking a DeliveryPlatform, created per call for the stored plan number, to
 * cancel the trade.
 */
using StandIn;

namespace ModuInterDelivery
{
    // 同城配送平台（替身 DeliveryPlatform）
    public class DeliveryPlatHandle : DeliveryBase
    {
        private string m_PlanNo;

        public DeliveryPlatHandle(string PlanNo)
        {
            m_PlanNo = PlanNo;
        }

        public override bool IsCancel(string TradeNo)
        {
            return new DeliveryPlatform(m_PlanNo).CancelOrder(TradeNo);
        }
    }
}
