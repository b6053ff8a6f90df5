/*
 * Search page for the navigation pane: every change to its text box rebuilds an accordion of menu
 * items whose names contain the text, grouped by each item's Croup. Group elements are made by the
 * CreateCall callback, so they render like the caller's menu. GetSearchPage must run first because
 * it creates the page that OnSearch fills.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraBars.Navigation;
using ModuBase;

namespace ModuServiceHtmlMain
{
    // 菜单搜索页：按名称查找菜单项，按分组列出
    class NavSearchWidget
    {
        private NavMenuList m_MenuList;
        private Func<string, NavMenuList, AccordionControlElement> m_CreateCall;
        private NavigationPage m_Page;
        private AccordionControl m_Result;

        public NavSearchWidget(NavMenuList MenuList, Func<string, NavMenuList, AccordionControlElement> CreateCall)
        {
            m_MenuList = MenuList;
            m_CreateCall = CreateCall;
        }

        public NavigationPage GetSearchPage()
        {
            m_Page = new NavigationPage() { Name = "Search", Caption = "搜索", PageText = " 搜索 " };
            TextBox Text = new TextBox() { Dock = DockStyle.Top };
            Text.TextChanged += (s, e) => OnSearch(Text.Text.Trim());
            m_Page.Controls.Add(Text);
            // The first, empty search adds an empty accordion so the page has a result area from
            // the start.
            OnSearch("");
            return m_Page;
        }

        private void OnSearch(string Text)
        {
            map<string, NavMenuList> Croup = new map<string, NavMenuList>();
            foreach (var Item in m_MenuList.each())
            {
                // Empty text matches nothing rather than everything; IndexOf is case-sensitive, so
                // "Card" matches "Card query" but not "card".
                if (Text == "" || Item.Name.IndexOf(Text) < 0) continue;
                if (!Croup.find(Item.Croup)) Croup.Add(Item.Croup, new NavMenuList());
                Croup[Item.Croup].Add(Item);
            }

            AccordionControl Result = new AccordionControl() { Dock = DockStyle.Fill };
            foreach (var Item in Croup.each())
            {
                AccordionControlElement Root = m_CreateCall(Item.Key, Item.Value);
                Root.Expanded = true;
                // Groups whose callback element has no children are left out of the result.
                if (Root.Elements.Count > 0) Result.Elements.Add(Root);
            }
            // The previous result is swapped for the new one; BringToFront makes the Fill
            // accordion dock last, so it takes the space below the top-docked text box.
            if (m_Result != null) m_Page.Controls.Remove(m_Result);
            m_Result = Result;
            m_Page.Controls.Add(Result);
            Result.BringToFront();
        }
    }
}
