/*
 * Order source codes; these integer values are what gets saved in the SourceType column.
 */
namespace ModuHandleBuy
{
    // 单据来源：门市录入、扫码点单、外卖平台、预订提货等
    public enum BuySourceType
    {
        门市录入 = 0,
        TouchOrder = 1,
        Take = 2,
        EleMeAppPay = 3,
        MeiTuanAppPay = 4,
        PreFin = 5,
        ShopTkaOut = 6,
        ShopTkaOutNat = 7,
        ShopTkaOutApp = 8,
        ShopTkaOutMini = 9,
        SeeShopBuy = 10,
    }
}
