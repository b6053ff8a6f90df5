/*
 * Exposes a tile view's HTML tile template to the template base, and assigns the SVG image
 * collection that the view's HTML markup draws its images from.
 */
using DevExpress.Utils;
using DevExpress.Utils.Html;
using DevExpress.XtraGrid.Views.Tile;

namespace TorteRia.Extend
{
    public class HtmlTileTemplate : HtmlTemplateBase
    {
        private TileView m_TileView;

        public HtmlTileTemplate(TileView View)
        {
            m_TileView = View;
        }

        protected override HtmlTemplate GetTemplate()
        {
            return m_TileView.TileHtmlTemplate;
        }

        protected override void SetImages(SvgImageCollection Img)
        {
            m_TileView.HtmlImages = Img;
        }
    }
}
