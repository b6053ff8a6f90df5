/*
 * Builds the navigation pane for one business type: a search page first, then one page per
 * navigation group, each holding an accordion of menu groups and their items. Items are shown only
 * when m_NavFun.IsFun accepts their key. Each item keeps its menu entry in Tag, so a click can
 * pass that entry to the callback registered through SetMenuClick. The search widget receives the
 * full menu list and GetMenuControl as a callback. FindMenu maps a view name to the first accepted
 * menu entry.
 */
using System;
using System.Collections.Generic;
using ModuBase;
using DevExpress.XtraBars.Navigation;

namespace ModuServiceHtmlMain
{
    /// <summary>
    ///  菜单组件
    /// </summary>
    class NavMenuWidget
    {
        public delegate void DelegateCallEvent(ModuServiceView.BaseMenu.MenuMeta Item);

        private NavMenuHandle m_Handle;
        private FunHandle m_NavFun;
        private NavSearchWidget m_Search;
        /// <summary>
        /// OnNavElemetClick calls this without a null check, so SetMenuClick must be called before
        /// any item can be clicked.
        /// </summary>
        public DelegateCallEvent OnNavMenuClick = null;

        public NavMenuWidget(ModuBusin.BusinType Type,
                             ModuData.ConnectManag Connect)
        {
            m_NavFun = new FunHandle(Connect);
            // m_Handle must exist before m_Search is built, because the search widget takes its
            // menu list from it.
            m_Handle = new NavMenuHandle(Type, Connect);

            m_Search = new NavSearchWidget(m_Handle.GetMenuList(),
                                           GetMenuControl);
        }

        /// <summary>
        ///  设置菜单点击回调
        /// </summary>
        /// <param name="Call"></param>
        public void SetMenuClick(DelegateCallEvent Call)
        {
            OnNavMenuClick = Call;
        }

        /// <summary>
        /// 获取菜单SVG
        /// </summary>
        /// <param name="Name"></param>
        /// <returns></returns>
        static DevExpress.Utils.Svg.SvgImage GetNavSvg(string Name)
        {
            System.Reflection.Assembly Assembly = typeof(NavMenuWidget).Assembly;
            // The resource name comes from the group key. For example, the key "Sale" looks up
            // "ModuServiceHtmlMain.Resources.Nav.Sale.svg". A missing resource returns null, which
            // leaves the page without an SVG image.
            System.IO.Stream Stream = Assembly.GetManifestResourceStream("ModuServiceHtmlMain.Resources.Nav." + Name + ".svg");
            if (Stream == null) return null;
            return DevExpress.Utils.Svg.SvgImage.FromStream(Stream);
        }

        /// <summary>
        ///  创建控件菜单
        /// </summary>
        /// <returns></returns>
        AccordionControlElement GetMenuControl(string Croup,
                                               NavMenuList MenuList)
        {
            AccordionControlElement Root = new AccordionControlElement();
            Root.Text = Croup;
            Root.Style = ElementStyle.Group;
            // Every group starts collapsed.
            Root.Expanded = false;
            foreach (var Group in MenuList.each())
            {
                // Items whose key fails IsFun are skipped, so a group can end up empty. GetNavPage
                // drops such groups.
                if (!m_NavFun.IsFun(Group.Kay)) continue;
                AccordionControlElement Node = new AccordionControlElement();
                Node.Text = "   " + Group.Name;
                Node.Style = ElementStyle.Item;
                // OnNavElemetClick reads the menu entry back from Tag.
                Node.Tag = Group.Menu;
                Node.Click += OnNavElemetClick;
                Root.Elements.Add(Node);
            }
            return Root;
        }

        /// <summary>
        ///  获取菜单页面
        /// </summary>
        /// <param name="Group"></param>
        /// <returns></returns>
        NavigationPage GetNavPage(NavGroupMeta Group)
        {
            NavigationPage Page = new NavigationPage();
            Page.Name = Group.Kay;
            Page.Caption = Group.Text;
            Page.PageText = " " + Group.Text + " ";
            Page.BackgroundPadding = new System.Windows.Forms.Padding(6);
            Page.ImageOptions.SvgImage = GetNavSvg(Group.Kay);
            Page.ImageOptions.SvgImageSize = new System.Drawing.Size(26, 26);

            AccordionControl Ctrl = new AccordionControl();
            Ctrl.Dock = System.Windows.Forms.DockStyle.Fill;
            Ctrl.OptionsMinimizing.AllowMinimizeMode = DevExpress.Utils.DefaultBoolean.False;
            Ctrl.ShowFilterControl = ShowFilterControl.Auto;
            // Single mode lets only one group stay expanded at a time.
            Ctrl.ExpandElementMode = ExpandElementMode.Single;

            // Each group of this navigation page becomes one accordion root, filled with that
            // group's menu items.
            vector<ModuServiceView.BaseMenu.CroupMeta> Croup = m_Handle.GetCroupList(Group.Menu);
            foreach (var Item in Croup.each())
            {
                AccordionControlElement Root = GetMenuControl(Item.Name, m_Handle.GetMenuList(Item));
                // A group with no accepted items is left out, so the page does not show empty
                // headers.
                if (Root.Elements.Count > 0)
                {
                    Ctrl.Elements.Add(Root);
                }
            }
            Page.Controls.Add(Ctrl);
            return Page;
        }

        /// <summary>
        ///  初始化菜单
        /// </summary>
        /// <param name="Pane"></param>
        public void InitNav(NavigationPane Pane)
        {
            // The state is set before the handler is attached, so this first collapse does not run
            // OnNavStateChanged.
            Pane.State = NavigationPaneState.Collapsed;
            Pane.StateChanged += OnNavStateChanged;
            // The search page is added first, so it comes before all group pages.
            Pane.Pages.Add(m_Search.GetSearchPage());
            NavGroupList List = m_Handle.GetNavList();
            foreach (var Item in List.each())
            {
                Pane.Pages.Add(GetNavPage(Item));
            }
        }

        /// <summary>
        ///  导航栏状态改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnNavStateChanged(object sender, StateChangedEventArgs e)
        {
            // A collapsed pane shows only page icons. Any other state shows icons with text.
            if (e.State == NavigationPaneState.Collapsed)
            {
                (sender as NavigationPane).PageProperties.ShowMode = ItemShowMode.Image;
            }
            else
            {
                (sender as NavigationPane).PageProperties.ShowMode = ItemShowMode.ImageAndText;
            }
        }

        private void OnNavElemetClick(object sender, EventArgs e)
        {
            ModuServiceView.BaseMenu.MenuMeta Item = (sender as AccordionControlElement).Tag as ModuServiceView.BaseMenu.MenuMeta;
            OnNavMenuClick(Item);
        }

        /// <summary>
        ///  查找菜单
        /// </summary>
        /// <param name="ViewKay"></param>
        /// <returns></returns>
        public ModuServiceView.BaseMenu.MenuMeta FindMenu(string ViewKay)
        {
            NavMenuList List = m_Handle.GetMenuList();
            foreach (var Item in List.each())
            {
                // An entry is returned only if its view name matches and IsFun accepts its key. A
                // rejected match does not stop the scan, so a later entry with the same view name
                // can still be returned. No match gives null.
                if (Item.Menu.GetViewName() != ViewKay) continue;
                if (!m_NavFun.IsFun(Item.Kay)) continue;
                return Item.Menu;
            }
            return null;
        }
    }
}
