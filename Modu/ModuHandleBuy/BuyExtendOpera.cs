/*
 * Supplies display names for order source types and adds those names to rows.
 */
using ModuBase;
using ModuData;

namespace ModuHandleBuy
{
    // 单据来源名称
    public class BuyExtendOpera
    {
        public BuyExtendOpera(ConnectManag Connect)
        {
        }

        public static smap GetSourceMap()
        {
            // Keys are the integer values of BuySourceType written as strings; ShopTkaOut and
            // ShopTkaOutNat share the same name.
            return new smap(sys._i(BuySourceType.门市录入), "门市", sys._i(BuySourceType.TouchOrder), "扫码点单", sys._i(BuySourceType.Take), "外卖", sys._i(BuySourceType.EleMeAppPay), "饿了么", sys._i(BuySourceType.MeiTuanAppPay), "美团",
                sys._i(BuySourceType.PreFin), "预订提货", sys._i(BuySourceType.ShopTkaOut), "门店外卖", sys._i(BuySourceType.ShopTkaOutNat), "门店外卖", sys._i(BuySourceType.ShopTkaOutApp), "外卖小程序", sys._i(BuySourceType.ShopTkaOutMini), "小程序", sys._i(BuySourceType.SeeShopBuy), "到店");
        }

        // 按 SourceType 列加上来源名称列 Field
        public void ExtendSourceName(vmap Data, string Field)
        {
            // Each row's SourceType is looked up in the map, and the name is written to Field.
            Data.AddExtend("SourceType", Field, GetSourceMap());
        }
    }
}
