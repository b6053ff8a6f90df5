/*
 * Builds the top navigation bar from the tab entries the dialog adds, binds it as an HTML view,
 * and on a nav item click marks that item active, switches the frame's tabbed pane to the same
 * slot and redraws the bar.
 */
using ModuBase;
using ModuData;
using TorteRia;
using ModuHandleGive;
using ModuViewBind;
namespace DaltaTorGive
{
    class NavWidget
    {
        IGiveWidgetData m_Inter;
        /// <summary>
        /// Collects one nav item per AddNavTab call, in call order, which must match the order of
        /// the tabbed panes.
        /// </summary>
        NavEntityMeta m_Entity;
        public NavWidget(IGiveWidgetData Inter)
        {
            m_Inter = Inter;
            m_Entity = new NavEntityMeta();
            m_Entity.ItemList = new BaseMetaList<NavEntityMeta.NavItemMeta>();
        }
        public void AddViewBind(ViewBind View)
        { 
            // Fixed-height bar of 60 placed above the tabbed panes.
            View.AddField(new ViewStyle(60) {Margin = 0 }, new FieldHtmlView("NavView", OnNavViewCreate));
        }
        public void AddNavTab(smap Info)
        {
            m_Entity.Add(Info);
        }
        void OnNavViewCreate(string kay, HtmlViewData HtmlView)
        {
            HtmlView.Event.AddClick("Clear", OnSearchClear);
            HtmlView.Event.AddClick("Query", OnSearchQuery);
            HtmlView.Event.AddClick("NavItem", NavItemClick);
            HtmlView.Edit.SetEdit("Filter", null);
            HtmlView.BindData(m_Entity);
        }
        void NavItemClick(string ID, HtmlEventArgs Event)
        {
             // Marks the clicked item active and selects the pane with the same slot, which works
             // only because tabs and panes were added in parallel.
             m_Entity.SetActive(Event.Slot);
             m_Inter.GetViewFrom().GetLayoutBind().SelectedTabView(Event.Slot);
             UpViewData();
        }
        public void UpViewData()
        {
            HtmlViewData HtmlView = m_Inter.GetViewFrom().GetHtmlView("NavView");
            HtmlView.RefreshData();
        }
        void OnSearchClear(string ID, HtmlEventArgs Event)
        {
        }
        void OnSearchQuery(string ID, HtmlEventArgs Event)
        {
        }
    }
}
