/*
 * Ways a delivery order can be entered.
 */
namespace ModuHandleChie
{
    // 配送单开单方式（门店配置 ChieDeliInput）
    public enum ChieDeliInputType
    {
        人工,
    }
}
