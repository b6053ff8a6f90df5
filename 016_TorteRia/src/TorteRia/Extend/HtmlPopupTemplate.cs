/*
 * Template adapter that points the base template logic at an HtmlContentPopup's HtmlTemplate and
 * HtmlImages, like the list version but without per-row templates.
 */
using DevExpress.Utils;
using DevExpress.Utils.Html;
using DevExpress.XtraEditors;

namespace TorteRia.Extend
{
    public class HtmlPopupTemplate : HtmlTemplateBase
    {
        private HtmlContentPopup m_PopupView;

        public HtmlPopupTemplate(HtmlContentPopup View)
        {
            m_PopupView = View;
        }

        protected override HtmlTemplate GetTemplate()
        {
            return m_PopupView.HtmlTemplate;
        }

        protected override void SetImages(SvgImageCollection Img)
        {
            m_PopupView.HtmlImages = Img;
        }
    }
}
