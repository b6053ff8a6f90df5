/*
 * Editor-repository adapter for a DevExpress ItemsView: the base class's repository items are
 * registered on the view's GridControl and looked up there by name.
 */
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Items;

namespace TorteRia.Extend
{
    public class HtmlListEdit : HtmlEditBase
    {
        private ItemsView m_ItemView;

        public HtmlListEdit(ItemsView View)
        {
            m_ItemView = View;
        }

        protected override void AddRepository(RepositoryItem Edit)
        {
            m_ItemView.GridControl.RepositoryItems.Add(Edit);
        }

        protected override RepositoryItem GetRepository(string Kay)
        {
            return m_ItemView.GridControl.RepositoryItems[Kay];
        }
    }
}
