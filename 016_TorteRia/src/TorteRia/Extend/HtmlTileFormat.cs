/*
 * Same display-text rewriting as the list formatter but for a TileView: a column's text is
 * replaced whenever the base rules return a value.
 */
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Tile;

namespace TorteRia.Extend
{
    // 列显示格式化
    public class HtmlTileFormat : HtmlFormatBase
    {
        private TileView m_TileView;
        public HtmlTileFormat(TileView View)
        {
            m_TileView = View;
            m_TileView.CustomColumnDisplayText += OnColumnDisplayText;
        }

        void OnColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            string Value = GetDisplayText(e.Column.FieldName, e.DisplayText);
            // A null result leaves the grid's own display text.
            if (Value == null) return;
            e.DisplayText = Value;
        }
    }
}
