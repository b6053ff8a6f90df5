/*
 * Wraps a TabControl that fills its parent. AddPage puts each view, docked to fill, into a new
 * tab, in the order the pages are added.
 */
using System.Windows.Forms;

namespace ModuClientView.Control
{
    // 布局边框：页签
    public class LayoutFrameBase
    {
        private TabControl m_Frame = new TabControl() { Dock = DockStyle.Fill };

        public System.Windows.Forms.Control GetControl()
        {
            return m_Frame;
        }

        public void AddPage(string Title, System.Windows.Forms.Control View)
        {
            TabPage Page = new TabPage(Title);
            View.Dock = DockStyle.Fill;
            Page.Controls.Add(View);
            m_Frame.TabPages.Add(Page);
        }
    }
}
