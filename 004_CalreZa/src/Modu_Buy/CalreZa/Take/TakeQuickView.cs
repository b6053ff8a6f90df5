/*
 * Popup HTML panel, 450 by 630, showing today's takeaway summary from
 * TakeOrderHandle.GetQuickEntity. An order link switches the same view to the "order" template,
 * using the order found by SID in the bound summary. The back link queries again and switches to
 * the "default" template, and close hides the view.
 */
using ModuBase;
using ModuDevice;
using ModuData;
using ModuViewBind;
using TorteRia;
using ModuMQ;
using ModuCloud;
using ModuHandleBase;
using ModuHandleCorp;
using ModuHandleOrder;
using ModuInterTake;
using ModuConfig;

namespace CalreZa
{
    class TakeQuickView : BaseHtmlView
    {
        private TouchHtmlView m_ViewFrom = null;

        private Take.TakeOrderHandle m_Handle = null;

        public override void InitControl()
        {
            m_ViewFrom = new TouchHtmlView(this);
            InitBind();

            SetFromSize(450, 630);
            AddViewFrom(m_ViewFrom);
        }

        private void InitBind()
        {
            m_Handle = new Take.TakeOrderHandle(m_Connect);

            m_ViewFrom.AddClick("LinkBack", OnLinkBack);
            m_ViewFrom.AddClick("LinkOrder", OnLinkOrder);
            m_ViewFrom.AddClick("Close", OnClose);
            m_ViewFrom.BindData(m_Handle.GetQuickEntity());
        }

        private void SetTemplate(string Name, BaseMeta Data)
        {
            HtmlViewData HtmlView = m_ViewFrom.GetHtmlView();
            // One name selects both the HTML and the CSS template.
            HtmlView.Template.SetHtml(Name);
            HtmlView.Template.SetCss(Name);
            HtmlView.BindData(Data);
        }

        private void OnLinkOrder(string ID, HtmlEventArgs Event)
        {
            // The bound meta is cast back to the summary, and Slot is used as the order SID for
            // FindOrder.
            Take.QuickEntityMeta Main = Event.Meta as Take.QuickEntityMeta;
            Take.OrderEntityMeta Order = Main.FindOrder(Event.Slot);
            SetTemplate("order", Order);
        }

        private void OnLinkBack(string ID, HtmlEventArgs Event)
        {
            // Back queries again instead of reusing the bound data, so the lists and counts are
            // fresh.
            Take.QuickEntityMeta Quick = m_Handle.GetQuickEntity();
            SetTemplate("default", Quick);
        }

        private void OnClose(string ID, HtmlEventArgs Event)
        {
            HideView(true);
        }
    }
}
