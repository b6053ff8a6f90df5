/*
 * Data-source adapter that keeps the base source data as the popup's DataContext and refreshes it
 * through RefreshDataContext.
 */
using DevExpress.XtraEditors;

namespace TorteRia.Extend
{
    public class HtmlPopupSource : HtmlSourceBase
    {
        private HtmlContentPopup m_PopupView;

        public HtmlPopupSource(HtmlContentPopup View)
        {
            m_PopupView = View;
        }

        protected override object GetDataSource()
        {
            return m_PopupView.DataContext;
        }

        protected override void SetDataSource(object Data)
        {
            m_PopupView.DataContext = Data;
        }

        protected override void RefreshDataSource()
        {
            m_PopupView.RefreshDataContext();
        }
    }
}
