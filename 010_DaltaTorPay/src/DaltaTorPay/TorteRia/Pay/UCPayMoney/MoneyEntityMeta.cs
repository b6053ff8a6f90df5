/*
 * Amount entity for the payment screen: order totals, the amount due, change and optional
 * pre-order user data. Every user-derived property falls back to false or an empty string while
 * UserInfo is null.
 */
using ModuBase;
using ModuHandleBuy;

namespace DaltaTorPay
{
    /// <summary>
    /// 实体:支付金额
    /// </summary>
    internal class MoneyEntityMeta : BaseMeta
    {
        public double OrderTotal { get; set; }

        public double OrderDisc { get; set; }

        public double OrderSum { get; set; }

        public double PayMust { get; set; }

        public double CashChange { get; set; }
            
        public PreUserMeta UserInfo = null;

        public bool IsPreInfo => UserInfo != null;

        /// <summary>
        /// IsDeliver and IsShopFin test the same UserDeliver field against different values, so at
        /// most one of them is true.
        /// </summary>
        public bool IsDeliver => UserInfo != null && UserInfo.UserDeliver == BuyDeliverType.Deliver;

        public string UserAddress => UserInfo != null ? UserInfo.UserAddress : "";

        public double FinShopName { get; set; }

        public bool IsShopFin => UserInfo != null && UserInfo.UserDeliver == BuyDeliverType.ShopFin;

        public string UserFinTime => UserInfo != null ? UserInfo.UserFinTime : "";

        //-------------------------------------
            
        public MoneyEntityMeta()
        {
        }

        /// <summary>
        /// Fills the properties from the map by key through SetValue.
        /// </summary>
        public MoneyEntityMeta(smap item)
        {
            SetValue(item);
        }
    }
}
