/*
 * Holds the data for an order detail view: header fields, a receipt image, product, gift and
 * payment lists, order-number rows and collection steps. It also computes product count and paid
 * total from those lists. Nested meta types give the shape of the name/value, step and payment
 * rows.
 */
using ModuBase;
using ModuHandleBuy;
using ModuHandleGive;
using ModuHandlePay;
using System.Drawing;

namespace CalreZa.Order
{
    /// <summary>
    /// ProdCount and PayAmtSum are computed again on every read from their lists, so changing a
    /// list changes the totals at once.
    /// </summary>
    internal class DetailEntityMeta : BaseMeta
    {
        /// <summary>
        /// One name/value row of OrderList.
        /// </summary>
        public class OrderMeta : BaseMeta
        {
            public string Name { get; set; }
            public string Value { get; set; }
        }

        /// <summary>
        /// One row of StepList; IsFinish marks whether that step is done.
        /// </summary>
        public class StepMeta : BaseMeta
        {
            public string Name { get; set; }
            public bool IsFinish { get; set; }
        }

        /// <summary>
        /// 类型
        /// </summary>
        public DetailItemType Type { get; set; }

        /// <summary>
        /// 用户头像
        /// </summary>
        public string UserImg { get; set; }

        /// <summary>
        /// 小票照片
        /// </summary>
        public Image GalleryImg { get; set; }

        /// <summary>
        /// 商品列表
        /// </summary>
        public BaseMetaList<BuyDetailMeta> ProdList { get; set; }

        /// <summary>
        /// 商品数量
        /// </summary>
        public double ProdCount => ProdList != null ? ProdList.GetSum(s => s.ItemCnt) : 0;

        /// <summary>
        /// 赠送商品
        /// </summary>
        public GiveDetailList GiveList { get; set; }

        /// <summary>
        /// 支付方式
        /// </summary>
        public class PayItemMeta : PayMeta
        {
            /// <summary>
            /// 类型
            /// </summary>
            public PayMeta Item { get; set; }

            /// <summary>
            /// 卡号
            /// </summary>
            public string CardNo => Item.CardPay != null ? Item.CardPay.CardNo : "";

            /// <summary>
            /// 是否是卡
            /// </summary>
            public bool IsCard => Item.PayNo == "1";
        }

        /// <summary>
        /// Each entry both inherits PayMeta and wraps another PayMeta in Item. CardNo and IsCard
        /// read Item, so Item must be set before either is read. PayAmtSum below sums each entry's
        /// own PayAmt. A null list gives 0, just as ProdCount does for a null ProdList.
        /// </summary>
        public BaseMetaList<PayItemMeta> PayList { get; set; }

        /// <summary>
        /// 支付金额合计
        /// </summary>
        public double PayAmtSum => PayList != null ? PayList.GetSum(s => s.PayAmt) : 0;

        /// <summary>
        /// 单号类型
        /// </summary>
        public BaseMetaList<OrderMeta> OrderList { get; set; }

        /// <summary>
        /// 收款记录
        /// </summary>
        public BaseMetaList<StepMeta> StepList { get; set; }
    }
}
