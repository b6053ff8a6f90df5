/*
 * One line of a partial refund, matched to the original sale line by PID.
 */
using ModuBase;

namespace ModuHandleBuy
{
    // 退货的商品行：RealityCnt 本次退数
    public class BuyPartMeta : BaseMeta
    {
        public string PID { get; set; } = "";
        public string ProdNo { get; set; } = "";
        public string ProdName { get; set; } = "";
        public double ItemCnt { get; set; }
        public double RefundCnt { get; set; }
        /// <summary>
        /// Must be above zero and at most ItemCnt minus RefundCnt, which
        /// BuySaleRefund.VerifPartRefund checks.
        /// </summary>
        public double RealityCnt { get; set; }
        public double Price { get; set; }
    }
}
