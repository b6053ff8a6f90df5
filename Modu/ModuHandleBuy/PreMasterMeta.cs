/*
 * Typed view of a Buy_PreMaster row, filled by BuyPreQuery.GetOrderInfo through SetValue.
 */
using ModuHandleBase;

namespace ModuHandleBuy
{
    // 预订单：Buy_PreMaster（顾客、取货、制作信息）
    public class PreMasterMeta : BuyMasterMeta
    {
        public string ExchNo { get; set; } = "";
        /// <summary>
        /// Fin, Cancel and Refund block cancellation, and cancelling sets this to Cancel.
        /// </summary>
        public PreStateType State { get; set; }
        public BuySourceApp SourceApp { get; set; }
        /// <summary>
        /// Set to All when the order is cancelled.
        /// </summary>
        public RefundState RefundState { get; set; }
        public string UserName { get; set; } = "";
        public string UserMobile { get; set; } = "";
        public string UserFetchName { get; set; } = "";
        public string UserFetchMobile { get; set; } = "";
        public string UserMemoStr { get; set; } = "";
        public BuyDeliverType UserDeliver { get; set; }
        public string UserAddress { get; set; } = "";
        public string UserLocation { get; set; } = "";
        public string UserImg { get; set; } = "";
        public string UserFinTime { get; set; } = "";
        public string FinTime { get; set; } = "";
        public string FinShopNo { get; set; } = "";
        public PreMakeType MakeType { get; set; }
        public string MakeShopNo { get; set; } = "";
        /// <summary>
        /// Sum of the payment lines at save time.
        /// </summary>
        public double PrePayAmt { get; set; }
        public double FinPayAmt { get; set; }
        /// <summary>
        /// For delivery orders with a known plan, this is the plan's fee rather than the value
        /// entered.
        /// </summary>
        public double DeliverFee { get; set; }
        public string DeliverSID { get; set; } = "";
        public string DiscSID { get; set; } = "";
    }
}
