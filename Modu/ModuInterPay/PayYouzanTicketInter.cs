/*
 * Looks up a coupon by code before use and confirms used coupons for remedy, both through
 * PayExtendOpera; each call resets m_Err, which GetErr returns.
 */
using ModuBase;
using ModuData;

namespace ModuInterPay
{
    // 有赞优惠券：查券，补单
    public class PayYouzanTicketInter
    {
        public class CouponMeta : BaseMeta
        {
            public string CouponID { get; set; } = "";
            public string Code { get; set; } = "";
            public string Title { get; set; } = "";
            public double TicketAmt { get; set; }
            public double LeastCost { get; set; }
            public string StartTime { get; set; } = "";
            public string ExpireTime { get; set; } = "";
            public bool Status { get; set; }
        }

        private string m_Err = "";

        public PayYouzanTicketInter(string ShopNo, ConnectManag Connect)
        {
        }

        public string GetErr()
        {
            return m_Err;
        }

        // 没有为 null（GetErr 为原因）
        public CouponMeta QueryCouponInfo(string Code)
        {
            smap Info = PayExtendOpera.Query("YouzanTicket", Code, false, out m_Err);
            if (Info == null) return null;
            // CouponID and Code start as the queried code and are set before SetValue, so any
            // same-named record fields it writes replace them.
            CouponMeta Coupon = new CouponMeta() { CouponID = Code, Code = Code };
            Coupon.SetValue(Info);
            return Coupon;
        }

        public PayExtendStateMeta Remedy(string Code)
        {
            // Queries with used set, so a found record means the coupon was spent and the remedy
            // reports Success; otherwise Fail with the query's error.
            bool Paid = PayExtendOpera.Query("YouzanTicket", Code, true, out m_Err) != null;
            return new PayExtendStateMeta() { State = Paid ? PayExtendState.Success : PayExtendState.Fail, Err = m_Err };
        }
    }
}
