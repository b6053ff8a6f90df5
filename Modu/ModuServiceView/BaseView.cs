/*
 * Base for back-office pages. Each page is built only after its connection is set, and its tab
 * title comes from the child form placed by AddChildForm.
 */
using System.Windows.Forms;
using ModuBase;
using ModuData;

namespace ModuServiceView
{
    // 后台视图：主窗体页签中的一页，Show 创建界面
    public abstract class BaseView : UserControl
    {
        public ConnectManag m_Connect;

        public BaseDB m_DB
        {
            get { return m_Connect.GetServerDB(); }
        }

        public abstract new void Show();

        // 放入子窗体，视图标题取其标题
        protected void AddChildForm(Control Form)
        {
            Text = Form.Text;
            Form.Dock = DockStyle.Fill;
            Controls.Add(Form);
        }

        // 打开视图：设连接、创建界面；有页签时放入新页
        public void Open(ConnectManag Connect, TabControl Tabs)
        {
            m_Connect = Connect;
            Show();
            if (Tabs == null) return;
            // AddChildForm set Text during Show, so the tab title is the child form's title.
            TabPage Page = new TabPage(Text);
            Dock = DockStyle.Fill;
            Page.Controls.Add(this);
            Tabs.TabPages.Add(Page);
            Tabs.SelectedTab = Page;
        }

        // 在本视图所在的页签中打开另一视图
        public void ShowForm(BaseView View)
        {
            // Parent is the TabPage and its Parent is the TabControl. Outside a tab, the new view
            // is built but not placed.
            View.Open(m_Connect, Parent == null ? null : Parent.Parent as TabControl);
        }
    }
}
