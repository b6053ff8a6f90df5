/*
 * Shop lookup data, with ShopNo as the value and ShopName as the display.
 */
using ModuBase;
using ModuData;
using ModuHandleBase;
using ModuViewBind;

namespace ModuServiceControl
{
    // 门店下拉数据
    public class ShopListLookUp : LookUpData
    {
        public ShopListLookUp(ConnectManag Connect)
            : base(new ShopOpera(Connect).GetShopMap().ToVmap("ShopNo", "ShopName"), "ShopNo", "ShopName", new smap("ShopNo", "门店编号", "ShopName", "门店名称"))
        {
        }
    }
}
