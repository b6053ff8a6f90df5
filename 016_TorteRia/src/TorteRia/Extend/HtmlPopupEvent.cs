/*
 * Routes element clicks in an HtmlContentPopup to the base event handling; a popup has no rows, so
 * Row is -1 and info and meta both come from its DataContext.
 */
using DevExpress.Utils.Html;
using DevExpress.XtraEditors;
using System.Windows.Forms;

namespace TorteRia.Extend
{
    public class HtmlPopupEvent : HtmlEventBase
    {
        private HtmlContentPopup m_PopupView;
        public HtmlPopupEvent(HtmlContentPopup View)
        {
            m_PopupView = View;
            View.ElementMouseClick += OnElementMouseClick;
        }

        // 弹出框不是控件，事件范围已是屏幕坐标
        protected override Control GetControl()
        {
            return null;
        }

        protected override void UpEventData(DxHtmlElementMouseEventArgs e, HtmlEventArgs Event)
        {
            Event.Row = -1;
            // GetTop takes the first row of the converted DataContext as the info map.
            Event.Info = HtmlSourceBase.SourceToVmap(m_PopupView.DataContext).GetTop();
            Event.Meta = HtmlSourceBase.GetRowMeta(m_PopupView.DataContext);
        }
    }
}
