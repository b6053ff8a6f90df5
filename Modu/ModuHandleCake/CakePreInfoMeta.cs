/*
 * Context for a cake preorder, set in full by the constructor: the ordering shop, the shop
 * entering the order, the delivery type and the source. CakePreOpera and CakeCapaOpera methods
 * take it as a parameter.
 */
using ModuBase;
using ModuHandleBuy;

namespace ModuHandleCake
{
    // 蛋糕预订的门店、录入门店、取货方式、来源
    public class CakePreInfoMeta : BaseMeta
    {
        public string ShopNo { get; set; } = "";
        public string CurShop { get; set; } = "";
        public BuyDeliverType UserDeliver { get; set; }
        public BuySourceType SourceType { get; set; }

        public CakePreInfoMeta(string ShopNo, string CurShop, BuyDeliverType UserDeliver, BuySourceType SourceType)
        {
            this.ShopNo = ShopNo;
            this.CurShop = CurShop;
            this.UserDeliver = UserDeliver;
            this.SourceType = SourceType;
        }
    }
}
