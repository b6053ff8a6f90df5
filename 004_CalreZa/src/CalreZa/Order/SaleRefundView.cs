/*
 * Refund dialog for a sale: the user picks products and quantities, then confirms twice. Each
 * click handler changes the selection held by SaleRefundHandle and redraws with RefreshData. Item
 * rows are identified by Event.Slot.
 */
using ModuBase;
using ModuClientView;
using ModuData;
using ModuHandleBuy;
using CalreZa.Refund;
using ModuViewBox;
using TorteRia;

namespace CalreZa.Order
{
    internal class SaleRefundView : BaseHtmlView
    {
        private TouchHtmlView m_ViewFrom;
        private SaleRefundHandle m_Handle;
        private string m_SID;

        public SaleRefundView(string SID)
        {
            m_SID = SID;
        }

        public override void InitControl()
        {
            m_ViewFrom = new TouchHtmlView(this, "退货");
            m_ViewFrom.SetStyle(HtmlDialogStyle.Footer);
            InitBind();
            SetFromSize(690, 630);
            AddViewFrom(m_ViewFrom);
        }

        private void InitBind()
        {
            // The handle loads the order by SID; InitControl sets m_ViewFrom before this runs, as
            // GetHtmlView needs it.
            m_Handle = new SaleRefundHandle(m_Connect, m_SID);

            var view = m_ViewFrom.GetHtmlView();
            view.Event.AddClick("CheckAll", OnCheckAll);
            view.Event.AddClick("ProdItem", OnProdItem);
            view.Event.AddClick("ProdAdd", OnProdAdd);
            view.Event.AddClick("ProdMinus", OnProdMinus);
            view.Event.AddClick("Confirm", OnConfirm);
            view.BindData(m_Handle.GetEntity());
        }

        private void OnCheckAll(string ID, HtmlEventArgs Event)
        {
            m_Handle.SwitchCheckAll();
            m_ViewFrom.RefreshData();
        }

        private void OnProdItem(string ID, HtmlEventArgs Event)
        {
            // Slot identifies the product row that was clicked.
            m_Handle.ProdSwitch(Event.Slot);
            m_ViewFrom.RefreshData();
        }

        private void OnProdAdd(string ID, HtmlEventArgs Event)
        {
            m_Handle.ProdAdd(Event.Slot);
            m_ViewFrom.RefreshData();
        }

        private void OnProdMinus(string ID, HtmlEventArgs Event)
        {
            m_Handle.ProdMinus(Event.Slot);
            m_ViewFrom.RefreshData();
        }

        private void OnConfirm(string ID, HtmlEventArgs Event)
        {
            var entity = m_Handle.GetEntity();
            // The first press in the product step checks the selection and moves to the confirm
            // step; the second press saves.
            if (entity.Step == RefundEntityMeta.StepType.Prod)
            {
                if (!m_Handle.VerifRefund(out var Err))
                {
                    ToastView.Show(this, Err);
                    return;
                }
                m_Handle.ShowConfirm();
                m_ViewFrom.RefreshData();
                return;
            }

            // RefundSave returns no error text, so a fixed failure message is shown and the dialog
            // stays open.
            if (!m_Handle.RefundSave())
            {
                ToastView.Show(this, "退款失败！");
                return;
            }
            HideView(true);
        }
    }
}
