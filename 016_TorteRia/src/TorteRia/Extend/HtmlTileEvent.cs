/*
 * Feeds HTML element clicks from a tile view into the event base. Each event is filled with the
 * clicked tile's row handle, plus the info and meta that HtmlSourceBase derives from that row's
 * object.
 */
using DevExpress.Utils.Html;
using DevExpress.XtraGrid.Views.Tile;
using System.Windows.Forms;

namespace TorteRia.Extend
{
    public class HtmlTileEvent:HtmlEventBase
    {
        private TileView m_View;
        public HtmlTileEvent(TileView View)
        {
            m_View = View;
            View.HtmlElementMouseClick += OnElementMouseClick;
        }

        protected override Control GetControl()
        {
            return m_View.GridControl;
        }

        protected override void UpEventData(DxHtmlElementMouseEventArgs e, HtmlEventArgs Event)
        {
            TileViewHtmlElementMouseEventArgs Element = e as TileViewHtmlElementMouseEventArgs;
            Event.Row = Element.RowHandle;
            Event.Info = HtmlSourceBase.GetRowInfo(Element.Row);
            Event.Meta = HtmlSourceBase.GetRowMeta(Element.Row);
        }
    }
}
