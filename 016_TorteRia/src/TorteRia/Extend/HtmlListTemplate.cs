using DevExpress.Utils;
using DevExpress.Utils.Html;
using DevExpress.XtraGrid.Views.Items;

namespace TorteRia.Extend
{
    public class HtmlListTemplate : HtmlTemplateBase
    {
        private ItemsView m_ItemView;

        public HtmlListTemplate(ItemsView View)
        {
            m_ItemView = View;
        }

        protected override HtmlTemplate GetTemplate()
        {
            return m_ItemView.HtmlTemplate;
        }

        protected override void SetImages(SvgImageCollection Img)
        {
            m_ItemView.HtmlImages = Img;
        }
    }
}
