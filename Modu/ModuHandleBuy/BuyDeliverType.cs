/*
 * Pick-up modes; aliases share a value, so Fetch equals ShopFin and Express equals Deliver.
 */
namespace ModuHandleBuy
{
    // 预订取货方式（同一方式的两个叫法同值）
    public enum BuyDeliverType
    {
        ShopFin = 0,    // 门店自提
        Fetch = 0,
        门店自取 = 0,
        Deliver = 1,    // 配送
        Express = 1,
        配送员配送 = 1,
        Site = 2,       // 快递到站点
    }
}
