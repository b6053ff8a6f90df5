/*
 * Customer, pickup, making and delivery details entered for a pre-order; the smap constructor
 * fills them through SetValue.
 */
using ModuBase;

namespace ModuHandleBuy
{
    // 预订顾客与取货信息
    public class PreUserMeta : BaseMeta
    {
        public string UserName { get; set; } = "";
        public string UserMobile { get; set; } = "";
        public string UserFetchName { get; set; } = "";
        public string UserFetchMobile { get; set; } = "";
        public string UserMemoStr { get; set; } = "";
        public BuyDeliverType UserDeliver { get; set; }
        /// <summary>
        /// Required unless UserDeliver is ShopFin.
        /// </summary>
        public string UserAddress { get; set; } = "";
        public string UserLocation { get; set; } = "";
        /// <summary>
        /// Required; together with MakeShopNo, it also picks the capacity slot in
        /// BuyPreOrder.VerifSurpMake.
        /// </summary>
        public string UserFinTime { get; set; } = "";
        public string UserImg { get; set; } = "";
        public string TagItem { get; set; } = "";
        public PreMakeType MakeType { get; set; }
        public string MakeShopNo { get; set; } = "";
        public string MakeRule { get; set; } = "";
        public string FinShopNo { get; set; } = "";
        /// <summary>
        /// Looked up in Delivery_PlanInfo on save; a matching plan replaces DeliverFee for delivery
        /// orders.
        /// </summary>
        public string DeliverPlanNo { get; set; } = "";
        public double DeliverFee { get; set; }
        public bool DeliverPay { get; set; }

        public PreUserMeta()
        {
        }

        public PreUserMeta(smap Info)
        {
            SetValue(Info);
        }
    }
}
