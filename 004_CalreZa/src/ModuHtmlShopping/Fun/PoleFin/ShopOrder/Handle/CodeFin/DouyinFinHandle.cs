/*
 * Supplies Douyin coupons to the coupon dialog. Init queries the prepared coupons for a scanned
 * code and stores them, and both interface methods read that stored list, so Init must succeed
 * first. GetCouponList turns each coupon into a display row priced by GetPayAmt. GetPayList builds
 * a single payment of type 9815 for the summed amount, with the coupon details attached as
 * comma-joined fields.
 */
using System;
using System.Collections.Generic;
using ModuBase;
using System.Windows.Forms;
using ModuHandleOrder;
using ModuViewBox;
using ModuHandleBase;
using TorteRia;
using ModuData;
using ModuInterPay;
using ModuConfig;
using ModuHandleBuy;
using ModuHandlePay;
using CalreZa.Code;

namespace CalreZa.Order
{
    /// <summary>
    /// 抖音代金券处理
    /// </summary>
    class DouyinFinHandle : ICodeCoupon
    {
        private ConnectManag m_Connect;
        private SyemOpera   m_SyemOpera;

        private PayDouyinInter.CouponList m_CouponList;
        public DouyinFinHandle(ConnectManag Connect)
        {
            m_Connect = Connect;
            m_SyemOpera = new SyemOpera(m_Connect);
        }

        public Boolean Init(String Code, out String Err)
        {
            Err = "";
            PayDouyinInter PayInter = new PayDouyinInter(Config.ShopNo, m_Connect);
            // A null result means the query failed, and the interface's own error text is passed
            // back to the caller.
            PayDouyinInter.CouponList CouponList = PayInter.QueryPrepare(Code);
            if (CouponList == null)
            {
                Err = PayInter.GetErr();
                return false;
            }
            m_CouponList = CouponList;
            return true;
        }

        /// <summary>
        /// 获取结算价格
        /// </summary>
        /// <returns></returns>
        private Double GetPayAmt(PayDouyinInter.CouponMeta Coupon)
        {
            // With DouyinOrderFin set to 1 the settlement amount is used, falling back to the list
            // price when it is zero: CouponPay 25 gives 25, CouponPay 0 with Price 30 gives 30.
            // Any other setting always uses Price.
            if (m_SyemOpera.GetConfigInt("DouyinOrderFin") == 1)
            {
                // 结算价获取
                if (Coupon.CouponPay == 0.00)
                {
                    return Coupon.Price;
                }
                return Coupon.CouponPay;
            }
            else
            {
                return Coupon.Price;
            }
        }

        CouponEntityList ICodeCoupon.GetCouponList()
        {
            // 生成 HTML
            CouponEntityList List = new CouponEntityList();
            foreach (PayDouyinInter.CouponMeta Item in m_CouponList.each())
            {
                CouponEntityMeta Coupon = new CouponEntityMeta(Item);
                Coupon.ProdNo = Item.ProdNo;
                Coupon.Name = Item.Title;
                Coupon.Price = Item.Price;
                Coupon.PayAmt = GetPayAmt(Item);
                List.Add(Coupon);
            }
            return List;
        }

        PayList ICodeCoupon.GetPayList(BaseHtmlView View, CouponEntityList Coupon, ProdBuyList ProdList, out string Err)
        {
            Err = "";
            // 生成支付对象
            smap DouyinJSON = new smap();
            // Each field joins one value per coupon in list order, so the same position refers to
            // the same coupon in Type, Verify, Code, Price and TimeNum.
            DouyinJSON.Add( "Num", m_CouponList.size());
            DouyinJSON.Add("Type", m_CouponList.Tovstring("Type").ToStr(","));
            DouyinJSON.Add("Verify", m_CouponList.Tovstring(s => s.VerifyToken).ToStr(","));
            DouyinJSON.Add("Code", m_CouponList.Tovstring(s => s.EncryptedCode).ToStr(","));
            DouyinJSON.Add("Price", m_CouponList.Tovstring("Price").ToStr(","));
            DouyinJSON.Add("TimeNum", m_CouponList.Tovstring("TimeNum").ToStr(","));

            // The payment total uses the same GetPayAmt rule as the display rows.
            Double PayAmt = m_CouponList.GetSum(s => GetPayAmt(s));
            ModuHandlePay.PayTypeOpera PayOpera = new ModuHandlePay.PayTypeOpera(m_Connect);
            // The pay type must be enabled for this shop as an entry type, otherwise no payment
            // list is built.
            if (!PayOpera.VerifPayType("9815", Config.ShopNo, ExchType.Entry))
            {
                Err = "未设置支付方式";
                return null;
            }

            PayList List = new PayList();
            List.AddOtherPay("9815", PayOpera.GetPayTypeName("9815"), PayAmt, "", DouyinJSON);
            // 支付扩展
            List.GetTop().CodeInter = new DaltaTorPay.PayExtendTask(View, ProdList);
            return List;
        }
    }
}
