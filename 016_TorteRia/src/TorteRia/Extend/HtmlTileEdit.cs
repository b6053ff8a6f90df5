/*
 * Connects the editor base to a tile view's grid. Editor repository items are stored in, and
 * looked up by Kay from, the GridControl that hosts the view.
 */
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Tile;
using ModuBase;

namespace TorteRia.Extend
{
    public class HtmlTileEdit : HtmlEditBase
    {
        private TileView m_TileView;

        public HtmlTileEdit(TileView View)
        {
            m_TileView = View;
        }

        protected override void AddRepository(RepositoryItem Edit)
        {
            m_TileView.GridControl.RepositoryItems.Add(Edit);
        }

        protected override RepositoryItem GetRepository(string Kay)
        {
            return m_TileView.GridControl.RepositoryItems[Kay];
        }
    }
}
