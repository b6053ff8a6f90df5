/*
 * Back-office main window: the navigation pane docks left and menu views open in the tab control
 * that fills the rest. The constructor builds the menu widget, routes its clicks to OnMenuClick
 * and lets it fill the pane. Each click creates the item's view, titles it with the item's name
 * and opens it into the tabs with the shared connection.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars.Navigation;
using ModuBusin;
using ModuData;
using ModuServiceView;

namespace ModuServiceHtmlMain
{
    // 后台主窗体：左侧导航，右侧页签显示菜单打开的视图
    class FormMain : DevExpress.XtraEditors.XtraForm
    {
        private ConnectManag m_Connect;
        internal NavigationPane m_NavPane = new NavigationPane() { Dock = DockStyle.Left };
        internal TabControl m_ViewTabs = new TabControl() { Dock = DockStyle.Fill };

        public FormMain(BusinType Type, ConnectManag Connect)
        {
            m_Connect = Connect;
            Text = "后台管理 - " + Connect.GetSignInfo()["ShopName"] + " " + Connect.GetSignInfo()["UserName"];
            Size = new Size(1280, 800);
            StartPosition = FormStartPosition.CenterScreen;
            // The Fill tabs are added before the Left pane, so docking lays out the pane first and
            // gives the tabs the remaining space.
            Controls.Add(m_ViewTabs);
            Controls.Add(m_NavPane);

            NavMenuWidget Nav = new NavMenuWidget(Type, Connect);
            // The click callback is registered before InitNav builds the menu into the pane.
            Nav.SetMenuClick(OnMenuClick);
            Nav.InitNav(m_NavPane);
        }

        private void OnMenuClick(BaseMenu.MenuMeta Item)
        {
            BaseView View = Item.GetBaseView();
            View.Text = Item.Name;
            View.Open(m_Connect, m_ViewTabs);
        }
    }
}
