/*
 * Routes element clicks and key presses from an HtmlContentControl to callers. Clicks go through
 * the event base with data taken from the control's DataContext, and key presses go to the single
 * callback set by SetCallKeyDown.
 */
using DevExpress.Utils.Html;
using DevExpress.XtraEditors;
using ModuBase;
using System.Windows.Forms;

namespace TorteRia.Extend
{
    public class HtmlViewEvent : HtmlEventBase
    {
        private HtmlContentControl m_HtmlView;
        public HtmlViewEvent(HtmlContentControl View)
        {
            m_HtmlView = View;
            View.ElementMouseClick += OnElementMouseClick;
        }

        protected override Control GetControl()
        {
            return m_HtmlView;
        }

        /// <summary>
        /// The control shows one data context rather than rows, so Row is -1, and Info and Meta
        /// both come from DataContext.
        /// </summary>
        protected override void UpEventData(DxHtmlElementMouseEventArgs e, HtmlEventArgs Event)
        {
            Event.Row = -1;
            Event.Info = HtmlSourceBase.SourceToVmap(m_HtmlView.DataContext).GetTop();
            Event.Meta = HtmlSourceBase.GetRowMeta(m_HtmlView.DataContext);
        }

        public delegate void DelegateKeyDownEvent(Keys KeyCode);
        private DelegateKeyDownEvent OnKeyDown = null;
        /// <summary>
        /// Unsubscribing first keeps the handler attached only once; a later call replaces the
        /// callback.
        /// </summary>
        public void SetCallKeyDown(DelegateKeyDownEvent Call)
        {
            m_HtmlView.KeyDown -= OnViewKeyDownEvent;
            m_HtmlView.KeyDown += OnViewKeyDownEvent;
            OnKeyDown = Call;
        }

        private void OnViewKeyDownEvent(object sender, KeyEventArgs e)
        {
            OnKeyDown(e.KeyCode);
        }
    }
}
