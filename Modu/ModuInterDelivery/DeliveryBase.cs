/*
 * Base for delivery platform adapters, each answering IsCancel for a trade number.
 */
namespace ModuInterDelivery
{
    // 配送平台接口
    public abstract class DeliveryBase
    {
        public abstract bool IsCancel(string TradeNo);
    }
}
