/*
 * Prepares and remedies platform coupons through PayExtendOpera, expanding one code into one
 * CouponMeta for each use it contains. Each coupon copies the record's fields, gets an ID built
 * from code and index, and uses the code as both verify token and encrypted code. Failures return
 * null with the reason in m_Err.
 */
using ModuBase;
using ModuData;

namespace ModuInterPay
{
    // 抖音生活服务券：验券准备（一个券码可含多张，Count）与补单
    public class PayDouyinInter
    {
        public enum GrouponType
        {
            GroupMeal = 1,      // 团餐券
            Voucher = 2,        // 代金券
            BarterTicket = 3    // 次卡
        }

        public class CouponMeta : BaseMeta
        {
            public string CouponID { get; set; } = "";
            public string Title { get; set; } = "";
            public GrouponType GrouponType { get; set; }
            public int Type { get; set; }
            public double Price { get; set; }
            public double CouponPay { get; set; }
            public int TimeNum { get; set; }
            public string ExpireTime { get; set; } = "";
            public string ProdNo { get; set; } = "";
            public string VerifyToken { get; set; } = "";
            public string EncryptedCode { get; set; } = "";
        }

        public class CouponList : BaseMetaList<CouponMeta>
        {
        }

        private string m_Err = "";

        public PayDouyinInter(string ShopNo, ConnectManag Connect)
        {
        }

        public string GetErr()
        {
            return m_Err;
        }

        private CouponMeta NewCoupon(smap Info, string Code, int Index)
        {
            CouponMeta Coupon = new CouponMeta();
            Coupon.SetValue(Info);
            // For example, code ABC with index 2 gives CouponID "ABC-2".
            Coupon.CouponID = Code + "-" + Index;
            // Type mirrors GrouponType as an int, so it relies on SetValue having filled
            // GrouponType just before.
            Coupon.Type = (int)Coupon.GrouponType;
            Coupon.VerifyToken = Code;
            Coupon.EncryptedCode = Code;
            return Coupon;
        }

        // 没有为 null（GetErr 为原因）
        public CouponList QueryPrepare(string Code)
        {
            smap Info = PayExtendOpera.Query("Douyin", Code, false, out m_Err);
            if (Info == null) return null;
            CouponList List = new CouponList();
            // Count is floored at 1, so a Count of 0 still yields one coupon; Count 3 gives IDs
            // ending -1, -2 and -3.
            for (int i = 1; i <= System.Math.Max(1, Info["Count"].ToInt()); i++) List.Add(NewCoupon(Info, Code, i));
            return List;
        }

        public CouponMeta Remedy(string TradeNo, string PayCode)
        {
            smap Info = PayExtendOpera.Query("Douyin", PayCode, true, out m_Err);
            // A remedy returns one coupon with index 1, whatever the record's Count.
            return Info == null ? null : NewCoupon(Info, PayCode, 1);
        }
    }
}
