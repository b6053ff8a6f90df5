namespace ModuHandleBuy
{
    // 预订取货方式
    public enum BuyDeliverType
    {
        ShopFin,    // 门店自提
        Deliver     // 配送
    }
}
