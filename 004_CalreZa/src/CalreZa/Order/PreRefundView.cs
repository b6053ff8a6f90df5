/*
 * Dialog for a pre-order refund or cancellation. RefundType picks the title and which verify and
 * save methods run. It reuses the "SaleRefundView" template with a footer Confirm button. Confirm
 * takes two presses: in the product step it verifies and moves the handle to its confirm step, and
 * the next press saves and closes.
 */
using ModuBase;
using ModuHandleBase;
using ModuHandleBuy;
using ModuHandlePay;
using CalreZa.Refund;
using ModuViewBox;
using TorteRia;

namespace CalreZa.Order
{
    internal class PreRefundView : BaseHtmlView
    {
        /// <summary>
        /// 退款类型
        /// </summary>
        public enum RefundType
        {
            /// <summary>
            /// Refund is 0, and Cancel follows as 1.
            /// </summary>
            Refund = 0,
            Cancel,
        }

        private TouchHtmlView m_ViewFrom;
        private PreRefundHandle m_Handle;
        private string m_SID;

        private RefundType m_Type;

        public PreRefundView(string SID, RefundType Type)
        {
            m_SID = SID;
            m_Type = Type;
        }

        public override void InitControl()
        {
            // Any value other than Refund shows the cancel title.
            m_ViewFrom = new TouchHtmlView(this, m_Type == RefundType.Refund ? "退货" : "预定作废");
            m_ViewFrom.SetStyle(HtmlDialogStyle.Footer);
            InitBind();
            SetFromSize(690, 630);
            AddViewFrom(m_ViewFrom);
        }

        private void InitBind()
        {
            m_Handle = new PreRefundHandle(m_Connect, m_SID);

            var view = m_ViewFrom.GetHtmlView();
            view.Event.AddClick("Confirm", OnConfirm);

            view.SetTemplate(GetType().Assembly, "SaleRefundView");
            view.BindData(m_Handle.GetEntity());
        }

        private void OnConfirm(string ID, HtmlEventArgs Event)
        {
            // Step is read again on each press, so the state that ShowConfirm sets decides what
            // the second press does.
            var entity = m_Handle.GetEntity();
            if (entity.Step == RefundEntityMeta.StepType.Prod)
            {
                if (m_Type == RefundType.Refund)
                {
                    if (!m_Handle.VerifRefund(out var Err))
                    {
                        ToastView.Show(this, Err);
                        return;
                    }
                }
                else
                {
                    if (!m_Handle.VerifCancel(out var Err))
                    {
                        ToastView.Show(this, Err);
                        return;
                    }
                }
                // After a passed check, ShowConfirm moves the handle on and RefreshData redraws,
                // so the next press reaches the save branch below.
                m_Handle.ShowConfirm();
                m_ViewFrom.RefreshData();
                return;
            }

            if (m_Type == RefundType.Refund)
            {
                if (!m_Handle.RefundSave(out var Err))
                {
                    ToastView.Show(this, Err);
                    return;
                }
            }
            else
            {
                if (!m_Handle.CancelSave(out var Err))
                {
                    ToastView.Show(this, Err);
                    return;
                }
            }
            // Closes with true only after a successful save; a failure shows a toast and leaves
            // the dialog open.
            HideView(true);
        }
    }
}
