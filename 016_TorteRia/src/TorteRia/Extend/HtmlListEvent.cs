/*
 * Routes HTML element clicks in an ItemsView to the base event handling and fills each event with
 * the clicked row handle, the row's info map and its meta object.
 */
using DevExpress.Utils.Html;
using DevExpress.XtraGrid.Views.Items;
using System.Windows.Forms;

namespace TorteRia.Extend
{
    public class HtmlListEvent : HtmlEventBase
    {
        private ItemsView m_ItemView;
        public HtmlListEvent(ItemsView View)
        {
            m_ItemView = View;
            // Subscribed in the constructor, so every click in the view reaches the base handler
            // for as long as this instance is attached.
            View.HtmlElementMouseClick += OnElementMouseClick;
        }

        protected override Control GetControl()
        {
            return m_ItemView.GridControl;
        }

        protected override void UpEventData(DxHtmlElementMouseEventArgs e, HtmlEventArgs Event)
        {
            ItemsViewHtmlElementMouseEventArgs Element = e as ItemsViewHtmlElementMouseEventArgs;
            Event.Row = Element.RowHandle;
            Event.Info = HtmlSourceBase.GetRowInfo(Element.Row);
            Event.Meta = HtmlSourceBase.GetRowMeta(Element.Row);
        }
    }
}
