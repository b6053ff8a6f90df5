/*
 * Data-source adapter that ties the base source logic to an ItemsView's GridControl, refreshes
 * through the view and reads one row's info map by row handle.
 */
using DevExpress.XtraGrid.Views.Items;
using ModuBase;

namespace TorteRia.Extend
{
    public class HtmlListSource : HtmlSourceBase
    {
        private ItemsView m_ItemView;

        public HtmlListSource(ItemsView View)
        {
            m_ItemView = View;
        }

        protected override object GetDataSource()
        {
            return m_ItemView.GridControl.DataSource;
        }

        protected override void SetDataSource(object Data)
        {
            m_ItemView.GridControl.DataSource = Data;
        }

        protected override void RefreshDataSource()
        {
            m_ItemView.RefreshData();
        }

        public smap GetRowData(int Row)
        {
            // Negative handles return null because no data row sits at them.
            if (Row < 0) return null;
            return HtmlSourceBase.GetRowInfo(m_ItemView.GetRow(Row));
        }
    }
}
