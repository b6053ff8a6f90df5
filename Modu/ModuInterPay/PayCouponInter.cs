/*
 * Checks group-buying coupon codes before use and confirms used ones for remedy through
 * PayExtendOpera, turning a found record into a one-item CouponList. Failures return null and
 * leave the reason in m_Err for GetErr.
 */
using ModuBase;
using ModuData;

namespace ModuInterPay
{
    // 美团（点评）团购券：验券与补单
    public class PayCouponInter
    {
        public class CouponMeta : BaseMeta
        {
            public string CodeNo { get; set; } = "";
            public string Name { get; set; } = "";
            public string Type { get; set; } = "";
            public double Price { get; set; }
            public double Money { get; set; }
            public string EndTime { get; set; } = "";
            public string ProdNo { get; set; } = "";
        }

        public class CouponList : BaseMetaList<CouponMeta>
        {
        }

        private string m_Err = "";

        public PayCouponInter(ConnectManag Connect)
        {
        }

        public string GetErr()
        {
            return m_Err;
        }

        /// <summary>
        /// Used false checks a code before redemption and true looks it up after use; the result is
        /// null or holds exactly one coupon.
        /// </summary>
        private CouponList Query(string CodeNo, bool Used)
        {
            smap Info = PayExtendOpera.Query("Meituan", CodeNo, Used, out m_Err);
            if (Info == null) return null;
            CouponMeta Coupon = new CouponMeta();
            Coupon.SetValue(Info);
            // Set after SetValue, so the queried code replaces any CodeNo the record held.
            Coupon.CodeNo = CodeNo;
            return new CouponList() { Coupon };
        }

        // 没有为 null（GetErr 为原因）
        public CouponList QueryCodeInfo(string ShopNo, string CodeNo)
        {
            // ShopNo does not change the lookup; only the code is sent.
            return Query(CodeNo, false);
        }

        public CouponList Remedy(string ShopNo, string PayCode)
        {
            return Query(PayCode, true);
        }
    }
}
