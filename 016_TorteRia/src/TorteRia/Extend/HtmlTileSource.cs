/*
 * Lets the source base read, replace and refresh the data bound to a tile view's grid, and turns a
 * row handle into row info.
 */
using DevExpress.Utils.Html;
using DevExpress.XtraGrid.Views.Tile;
using ModuBase;
using System.Windows.Forms;

namespace TorteRia.Extend
{
    public class HtmlTileSource:HtmlSourceBase
    {
        private TileView m_TileView;

        public HtmlTileSource(TileView View)
        {
            m_TileView=View;
        }

        protected override object GetDataSource()
        {
            return m_TileView.GridControl.DataSource;
        }

        protected override void SetDataSource(object Data)
        {
            m_TileView.GridControl.DataSource = Data;
        }

        protected override void RefreshDataSource()
        {
            m_TileView.RefreshData();
        }

        /// <summary>
        /// A negative handle returns null without querying the view; otherwise the row object goes
        /// through HtmlSourceBase.GetRowInfo.
        /// </summary>
        public smap GetRowData(int Row)
        {
            if(Row<0) return null;
            return HtmlSourceBase.GetRowInfo(m_TileView.GetRow(Row));
        }
    }
}
