/*
 * Adds a coupon payment method to the pay form. A scanned code is looked up through
 * PayYouzanTicketInter, stored as the current ticket and shown in the bound coupon view. VerifPay
 * then checks it and SetPayMeta writes it into the payment record. A remedy path builds the ticket
 * from a prior trade's info instead of a lookup. Both paths share m_TicketInfo, so the last coupon
 * added is the one paid.
 */
using ModuBase;
using ModuClientView;
using ModuControl;
using ModuData;
using ModuHandleBase;
using ModuHandleMoney;
using ModuHandlePay;
using DalsaRio;
using NorleZo;
using DaltaTor;
using DaltaTorPay.Extend;
using static DaltaTor.PayWin;
using ModuInterPay;
using ModuViewBase;
using ModuViewBind;
using ModuViewBox;
using System.Drawing;
using System.Windows.Forms;
using static ModuViewBase.ViewBaseExtend;
namespace DaltaTorPay.Extend
{
    class ExtendHandleYouzanTicket : DaltaTorPay.ExtendHandleBase
    {
        PayYouzanTicketInter m_Inter;
        CouponEntityMeta m_Entity;
        PayYouzanTicketInter.CouponMeta m_TicketInfo = null;
        /// <summary>
        /// Trade number from AddRemedy; it stays empty for codes added by AddPayCode and is sent in
        /// the Extend map.
        /// </summary>
        string m_RemedySID = "";
        public ExtendHandleYouzanTicket(ConnectManag Connect)
        {
            m_Inter = new PayYouzanTicketInter(ModuConfig.Config.ShopNo, Connect);
        }
        public override Size GetFromSize()
        {
            return new Size(800, 600);
        }
        public override void InitBind()
        {
            m_Entity = new CouponEntityMeta();
            m_HtmlView.BindData(m_Entity);
           m_HtmlView.SetTemplate(GetType().Assembly,"PayExtendView.Coupon");
        }

        public override void SetPayMeta(PayOtherMeta PayMeta)
        {
            // m_TicketInfo must be set here, so VerifPay should succeed first; PayAmt is the
            // coupon's full face amount.
            PayMeta.PayAmt = m_TicketInfo.TicketAmt;
            PayMeta.PayInfo = m_TicketInfo.CouponID;
            PayMeta.Extend = new smap("Code", m_TicketInfo.Code, "RemedySID", m_RemedySID);
        }
        public override bool VerifPay(out string Err)
        {
            Err = "";
            if (m_TicketInfo == null)

            {
                Err = "请先添加券";
                return false;
            }
            // Date window check: each comparison fails only on a negative day difference.
            if (sys.GetDayDiff(m_TicketInfo.ExpireTime, sys.GetDay()) < 0)
            {
                Err = "券已过有效期";
                return false;
            }
            if (sys.GetDayDiff(sys.GetDay(), m_TicketInfo.StartTime) < 0)
            {
                Err = "券未到可用日期";
                return false;
            }
            if (BuyProdList != null)
            {
                // The minimum spend applies only when it is positive and a product list exists;
                // for example, LeastCost 50 against items summing 45 fails.
                if (m_TicketInfo.LeastCost > 0 && BuyProdList.GetSum(s => s.ItemSum) < m_TicketInfo.LeastCost)
                {
                    Err = "券未满足 起用金额 " + m_TicketInfo.LeastCost.ToStr();
                    return false;
                }
            }
            return true;
        }
      
        CouponEntityMeta.ItemMeta NewEntityItem(PayYouzanTicketInter.CouponMeta Coupon)
        {
            var item = new CouponEntityMeta.ItemMeta(Coupon);
            item.CouponID = Coupon.Code;
            item.Price = Coupon.TicketAmt;
            item.PayAmt = Coupon.TicketAmt;
            item.Title = Coupon.Title;
            item.TipInfo = "到期:" + Coupon.ExpireTime;
            return item;


        }
        public override bool AddPayCode(string CodeNo)
        {
            if (CodeNo == "") return false;
            // A null result means the lookup failed; the message comes from m_Inter.GetErr, and
            // the method returns whatever ToastView.Show returns.
            var item = m_Inter.QueryCouponInfo(CodeNo);
            if (item == null)
            {
                return ToastView.Show(m_BaseView, m_Inter.GetErr());
            }
            if (item.Status == false)
                return ToastView.Show(m_BaseView, "券状态错误！");
            m_TicketInfo = item;
            // Set replaces the shown item, matching m_TicketInfo holding a single coupon.
            m_Entity.Set(NewEntityItem(item));

            return true;
        }
        public override void AddRemedy(smap Info)
        {  string code= Info["PayCode"];
            

            // Info must carry PayCode, TradeNo and PayAmt; the amount comes from Info, not from
            // the remedy result.
            var item = m_Inter.Remedy(code);
            if (item.State != PayExtendState.Success)
            {
                ToastView.Show(m_BaseView, item.Err);
                return;
            }
            m_RemedySID = Info["TradeNo"];
            m_TicketInfo = new PayYouzanTicketInter.CouponMeta();
            m_TicketInfo.TicketAmt = Info["PayAmt"].ToDouble();
            // The fixed Code marks this ticket as a remedy in the Extend map, while the real code
            // goes in CouponID.
            m_TicketInfo.Code = "Remedy";
            m_TicketInfo.CouponID = code;
            m_Entity.Add(NewEntityItem(m_TicketInfo));
           
        }

      
      
    }
}
