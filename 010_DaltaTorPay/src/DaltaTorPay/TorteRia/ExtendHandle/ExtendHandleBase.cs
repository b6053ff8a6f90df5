/*
 * Defines the base for extra payment handlers that plug into an HTML payment view. A caller first
 * hands over the view, its HTML data and a confirm callback through InitView, which then lets the
 * subclass bind its controls. InitPay then copies the amount still due and the quick code.
 * Subclasses supply the rest: size, checks, code entry, remedy data and payment meta.
 */
using ModuBase;
using ModuHandleBuy;
using ModuHandleMoney;
using TorteRia;
using System.Drawing;
using System.Windows.Forms;

namespace DaltaTorPay
{
    /// <summary>
    /// 扩展支付基本
    /// </summary>
    internal abstract class ExtendHandleBase
    {
        protected BaseHtmlView m_BaseView;
        protected HtmlViewData m_HtmlView;
        protected DelegateConfirmCall OnConfirmCall;

        public ProdBuyList BuyProdList;
        public string QuickCode;
        public double WaitPayAmt = 0;

        /// <summary>
        /// The three fields are set before InitBind runs, so an overriding InitBind can already use
        /// m_BaseView, m_HtmlView and OnConfirmCall.
        /// </summary>
        public void InitView(BaseHtmlView View, HtmlViewData HtmlView, DelegateConfirmCall Confirm)
        {
            m_BaseView = View;
            m_HtmlView = HtmlView;
            OnConfirmCall = Confirm;
            InitBind();
        }

        public void InitPay(PayOtherMeta PayMeta)
        {
            WaitPayAmt = PayMeta.WaitAmt;
            QuickCode = PayMeta.QuickCode;
        }

        public abstract Size GetFromSize();

        public abstract void InitBind();

        public abstract bool VerifPay(out string Err);

        public abstract bool AddPayCode(string Code);

        public abstract void AddRemedy(smap Info);

        public abstract void SetPayMeta(PayOtherMeta PayMeta);

        public delegate void DelegateConfirmCall();
    }
}
