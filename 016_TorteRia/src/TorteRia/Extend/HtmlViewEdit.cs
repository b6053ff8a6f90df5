/*
 * Adapts the editor base to an HtmlContentControl, keeping editor repository items in the
 * control's own collection, keyed by Kay.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using ModuBase;
using System.Windows.Forms;

namespace TorteRia.Extend
{
    public class HtmlViewEdit : HtmlEditBase
    {
        private HtmlContentControl m_HtmlView;

        public HtmlViewEdit(HtmlContentControl View)
        {
            m_HtmlView = View;
        }

        protected override void AddRepository(RepositoryItem Edit)
        {
            m_HtmlView.RepositoryItems.Add(Edit);
        }

        protected override RepositoryItem GetRepository(string Kay)
        {
            return m_HtmlView.RepositoryItems[Kay];
        }

        /// <summary>
        /// Commits the active in-place editor's value; when no editor is open, nothing is posted.
        /// </summary>
        public void PostEditor()
        {
            if (m_HtmlView.ActiveEditor == null) return;
            m_HtmlView.PostEditor();
        }
    }
}
