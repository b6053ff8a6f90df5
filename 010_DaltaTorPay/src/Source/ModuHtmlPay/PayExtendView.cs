/*
 * Dialog that gathers payment codes for one PayOtherMeta and hands the work to an ExtendHandleBase
 * chosen by the pay number. The view wires the code field and the query, edit, delete and remedy
 * controls. It forwards codes and remedy picks to the handler, which keeps its own list. When the
 * user pays or confirms, the handler validates its list and writes the totals into m_PayMeta
 * before the dialog closes with success.
 */
using ModuBase;
using ModuClientView;
using ModuConfig;
using ModuHandleBase;
using ModuHandleMoney;
using ModuHandlePay;
using DalsaRio;
using DaltaTorPay.Extend;
using ModuViewBox;
using TorteRia;
using System;
using System.Linq;
using System.Windows.Forms;

namespace DaltaTorPay
{
    internal class PayExtendView : BaseHtmlView
    {
        private TouchHtmlView m_ViewFrom;
        private ExtendHandleBase m_Handle;
        private PayOtherMeta m_PayMeta;
        private PayCodeStateOpera.PayStateList m_RemedyList;

        public PayExtendView(PayOtherMeta PayMeta)
        {
            m_PayMeta = PayMeta;
        }

        /// <summary>
        /// Picks the handler for the pay number; any number outside the four listed returns null.
        /// </summary>
        private ExtendHandleBase CreateHandle(string PayNo)
        {
            if (PayNo == "9815")
                return new ExtendHandleDouyin(m_Connect);
            if (PayNo == "9805")
                return new ExtendHandleMeituan(m_Connect);
            if (PayNo == "9824")
                return new ExtendHandleYouzanCard(m_Connect);
            if (PayNo == "9819")
                return new ExtendHandleYouzanTicket(m_Connect);
            return null;
        }

        public override void InitControl()
        {
            m_ViewFrom = new TouchHtmlView(this, "", OnConfirm);
            m_ViewFrom.SetStyle(HtmlDialogStyle.Single);
            // The handler must be created and given the PayMeta before InitBind passes it the HTML
            // view and before its size is read.
            m_Handle = CreateHandle(m_PayMeta.PayNo);
            m_Handle.InitPay(m_PayMeta);
            InitBind();
            SetFromSize(m_Handle.GetFromSize());
            AddViewFrom(m_ViewFrom);
        }

        private void InitBind()
        {
            var HtmlView = m_ViewFrom.GetHtmlView();
            HtmlView.Event.AddClick("Query", OnQueryClick);
            HtmlView.Event.AddClick("PayDel", OnPayDel);
            HtmlView.Event.AddClick("PayEdit", OnPayEdit);
            HtmlView.Control.SetEdit("PayCode", new HtmlEditStyle
            {
                OnKeyDown = OnPayCodeKeyDown,
            });
            HtmlView.Focus.SetDefaultFocus("PayCode");
            HtmlView.Widget.SetSelect("Remedy", "", OnRemedyList, OnRemedyPay);
            m_Handle.InitView(this, HtmlView, OnPay);
        }

        private void OnQueryClick(string ID, HtmlEventArgs Event)
        {
            var HtmlView = m_ViewFrom.GetHtmlView();
            // Both the Query button and Enter add the code through the handler. The field is
            // cleared only when the handler accepts the code, so a rejected code stays visible.
            string PayCode = HtmlView.GetFieldValue("PayCode");
            if (PayCode == "") return;
            if (!m_Handle.AddPayCode(PayCode))
            {
                return;
            }
            HtmlView.SetFieldValue("PayCode", "");
            HtmlView.RefreshData();
        }

        private void OnPayCodeKeyDown(string Kay, string Value, Keys KeyCode)
        {
            if (KeyCode != Keys.Return) return;
            if (!m_Handle.AddPayCode(Value))
            {
                return;
            }
            var HtmlView = m_ViewFrom.GetHtmlView();
            HtmlView.SetFieldValue("PayCode", "");
            HtmlView.RefreshData();
        }

        /// <summary>
        /// Edits the amount of one balance item, limited to between 0 and the amount still due.
        /// </summary>
        private void OnPayEdit(string ID, HtmlEventArgs Event)
        {
            BalanceEntityMeta.ItemMeta Item = (Event.Meta as BalanceEntityMeta).Get(Event.Slot);
            if (Item == null) return;
            NumInputBox Box = new NumInputBox("金额");
            Box.SetInput(Item.PayAmt);
            Box.SetRange(0, m_PayMeta.WaitAmt);
            if (!Box.ShowDialog(this, "支付金额")) return;
            Item.PayAmt = Box.GetInput();
            m_ViewFrom.GetHtmlView().RefreshData();
        }

        /// <summary>
        /// Delete works on whichever entity the clicked row belongs to, balance or coupon.
        /// </summary>
        private void OnPayDel(string ID, HtmlEventArgs Event)
        {
            if (Event.Meta is BalanceEntityMeta)
            {
                (Event.Meta as BalanceEntityMeta).Del(Event.Slot);
            }
            else if (Event.Meta is CouponEntityMeta)
            {
                (Event.Meta as CouponEntityMeta).Del(Event.Slot);
            }
            m_ViewFrom.GetHtmlView().RefreshData();
        }

        private smap OnRemedyList()
        {
            SyemOpera Opera = new SyemOpera(m_Connect);
            PayCodeStateOpera Opera2 = new PayCodeStateOpera(m_Connect);
            // The list is kept so OnRemedyPay can find the full record by the SID key that the
            // selector returns.
            m_RemedyList = Opera2.GetWaitList(ModuConfig.Config.ShopNo, m_PayMeta.PayNo, m_PayMeta.WaitAmt, Opera.GetConfigInt("PayCodeRemedyDay"));
            return m_RemedyList.Tosmap(s => s.SID, s => s.ExchNo + "(" + s.OptTime + ")");
        }

        private void OnRemedyPay(HtmlEventArgs Event, string SID)
        {
            PayCodeStateOpera.PayStateMeta Re = m_RemedyList.FindItem(s => s.SID == SID);
            if (Re == null) return;
            // The record's values are passed on as they are; the coupon handler reads TradeNo and
            // PayCode from them.
            m_Handle.AddRemedy(Re.GetValue());
        }

        /// <summary>
        /// Pay action raised by the handler: validate, write the totals, then close with success.
        /// </summary>
        private void OnPay()
        {
            if (!m_Handle.VerifPay(out string Err))
            {
                ToastView.Show(this, Err);
                return;
            }
            m_Handle.SetPayMeta(m_PayMeta);
            HideView(true);
        }

        /// <summary>
        /// Confirm callback of the dialog. It does the same validation and write as OnPay but
        /// returns the result to the view; on failure it returns what ToastView.Show returns.
        /// </summary>
        private bool OnConfirm()
        {
            if (!m_Handle.VerifPay(out string Err))
            {
                return ToastView.Show(this, Err);
            }
            m_Handle.SetPayMeta(m_PayMeta);
            return true;
        }
    }
}
