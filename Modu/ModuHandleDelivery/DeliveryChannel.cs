/*
 * The two delivery channels stored as integers.
 */
namespace ModuHandleDelivery
{
    // 配送渠道：LocalAppoint 门店自送，Platform 同城配送平台
    public enum DeliveryChannel
    {
        LocalAppoint = 0,
        Platform = 1,
    }
}
