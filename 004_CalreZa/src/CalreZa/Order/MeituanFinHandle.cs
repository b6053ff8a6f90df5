/*
 * Looks up coupon info for a scanned code under the interface parameters of pay type "9805" and
 * exposes the coupons as entities with a pay amount. It also builds a single payment entry for
 * them. Init must succeed first, because both ICodeCoupon methods read the m_CouponList it fills.
 * A system setting decides the pay amount for each coupon.
 */
using ModuBase;
using ModuConfig;
using ModuData;
using ModuHandleBase;
using ModuHandleBuy;
using ModuHandlePay;
using CalreZa.Code;
using CalreZa.Fin;
using DaltaTorPay;
using ModuInterPay;
using ModuViewBox;
using TorteRia;
using static ModuInterPay.PayCouponInter;

namespace CalreZa.Order
{
    internal class MeituanFinHandle : ICodeCoupon
    {
        private ConnectManag m_Connect;
        private SyemOpera m_SyemOpera;

        /// <summary>
        /// Set only by a successful Init; it stays null before that.
        /// </summary>
        private PayCouponInter.CouponList m_CouponList;

        public MeituanFinHandle(ConnectManag Connect)
        {
            m_Connect = Connect;
            m_SyemOpera = new SyemOpera(m_Connect);
        }

        public bool Init(string Code, out string Err)
        {            
            Err = "";
            var param = new PayInterOpera(m_Connect).GetInterParam("9805");
            // When AppKey or AppSecret is missing, the method returns false with Err still empty,
            // so the caller gets no message.
            if (param["AppKey"] == "" || param["AppSecret"] == "")
                return false;

            var query = new PayCouponInter(m_Connect);
            var couponList = query.QueryCodeInfo(Config.ShopNo, Code);
            if (couponList == null)
            {
                Err = query.GetErr();
                return false;
            }
            m_CouponList = couponList;
            return true;
        }

        /// <summary>
        /// Under setting 1, Price 0 and Money 25 fall back to 25, while Price 30 returns 30.
        /// </summary>
        private double GetPayAmt(CouponMeta Coupon)
        {
            if (m_SyemOpera.GetConfigInt("CouponMeituanAmt") == 1)  // 1  使用售价，购买价+佣金
            {
                if (Coupon.Price == 0)
                    return Coupon.Money;
                return Coupon.Price;
            }
            else
            {
                return Coupon.Money; // 购买价
            }
        }

        CouponEntityList ICodeCoupon.GetCouponList()
        {
            var CouponList = new CouponEntityList();
            // Makes one entity per queried coupon. Each uses the same GetPayAmt as GetPayList, so
            // the listed amounts add up to the payment total.
            foreach (var v in m_CouponList.each())
            {
                var meta = new CouponEntityMeta(v);
                meta.ProdNo = v.ProdNo;
                meta.Name = v.Name;
                meta.Price = v.Price;
                meta.PayAmt = GetPayAmt(v);
                CouponList.Add(meta);
            }
            return CouponList;
        }

        /// <summary>
        /// After grouping by CodeNo, a row with Num 3 becomes "A*3" and a row with Num 1 stays "A".
        /// Rows are then joined with commas, e.g. "A*3,B".
        /// </summary>
        private string GetPayInfo(vstring CodeNo)
        {
            var vCodeNo = new vstring();
            var vData = CodeNo.ToVmap("CodeNo").GroupKay("CodeNo", "", "", "Num", "");
            foreach (var row in vData.each())
            {
                if (row["Num"].ToInt() > 1)
                {
                    vCodeNo.Add(row["CodeNo"] + "*" + row["Num"]);
                    continue;
                }
                vCodeNo.Add(row["CodeNo"]);
            }
            return vCodeNo.ToStr(",");
        }

        PayList ICodeCoupon.GetPayList(BaseHtmlView View, CouponEntityList Coupon, ProdBuyList ProdList, out string Err)
        {
            Err = "";
            var q = new PayTypeOpera(m_Connect);
            if (!q.VerifPayType("9805", Config.ShopNo, ExchType.Sale))
            {
                Err = "未设置支付方式";
                return null;
            }

            var param = new smap("Remedy");

            // Sums GetPayAmt over every coupon loaded by Init.
            var payAmt = m_CouponList.GetSum(s => GetPayAmt(s));
            var payInfo = GetPayInfo(m_CouponList.Tovstring(s => s.CodeNo));
            var PayList = new PayList();
            PayList.AddOtherPay("9805", q.GetPayTypeName("9805"), payAmt, payInfo, param);

            // The follow-up task, which holds the view and the purchased products, is attached to
            // the entry that GetTop returns.
            PayList.GetTop().CodeInter = new PayExtendTask(View, ProdList);
            return PayList;
        }
    }
}
