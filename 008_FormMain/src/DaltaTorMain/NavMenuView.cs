/*
 * Builds a touch side menu with two tabs: a main list of groups, and a "Nav" tab that pairs a
 * group strip with a sub list of categories and menu items. Clicking a main item loads that
 * group's data from the menu handle into the group view, sub title and sub list, then switches to
 * the Nav tab. Category clicks toggle expansion in the bound sub list data. Menu item clicks get a
 * page from the handle, check the shift for Buy users, add the page to the page manager and hide
 * the menu. InitControl must run before any click, since it creates the box and all bindings.
 */
using ModuBase;
using ModuData;
using ModuViewBind;
using ModuClientView;
using TorteRia;
using ModuHandleSyem;
using ModuHandleCorp;
using ModuHandleBase;
using ModuClientViewSyem;
using ModuClientViewRare;
using ModuClientViewChie;
using ModuClientViewCard;
using ModuClientViewMove;
using ModuClientViewNeed;
using ModuClientViewStat;
using ModuClientViewReport;
using ModuClientViewTicket;
using ModuClientViewCake;
using ModuNotice;
using ModuViewBox;
using DaltaTorMain.Menu;
using DaltaTorMain.Quick;

namespace DaltaTorMain
{
    class NavMenuView : BaseHtmlView
    {
        /// <summary>
        /// Created in InitControl; every handler reaches its child views through it by field name
        /// ("GroupView", "SubTitle", "SubList").
        /// </summary>
        private TouchHtmlBox m_ViewFrom;
        private ManageView m_ManageView;
        /// <summary>
        /// Built in InitBind from the inherited connection and used only by VerifShift.
        /// </summary>
        private ShiftBuyOpera m_ShiftOpera;
        private NavMenuHandle m_MenuHandle;
        /// <summary>
        /// Only UserModuType.Buy makes VerifShift check the shift.
        /// </summary>
        private UserModuType m_ModuType;

        /// <summary>
        /// Only stores its dependencies; controls and bindings are built later in InitControl.
        /// </summary>
        public NavMenuView(UserModuType ModuType,ManageView Manage, NavMenuHandle Handle)
        {
            m_ModuType = ModuType;
            m_ManageView= Manage;
            m_MenuHandle= Handle;
        }

        public override void InitControl()
        {
            // The box must exist before InitBind, which sets its pane view and registers it.
            m_ViewFrom = new TouchHtmlBox(this);

            m_ViewFrom.SetBackColor("#D93025");
            InitBind();
            SetFromSize(315, 0);
            AddViewFrom(m_ViewFrom);
        }

        private void InitBind()
        {
            m_ShiftOpera= new ShiftBuyOpera(m_Connect);
            ViewBind Main = new ViewBind();

            // "Main" and "Nav" become the two tabs; OnMainClick selects "Nav" by that name, so
            // renaming it breaks the tab switch.
            ViewBind MainView = new ViewBind("", "Main");
            MainView.AddField(new ViewStyle() { FillHeight = true, Margin = 0 },
                new FieldHtmlView("MainView", OnMainViewCreate));

            ViewBind GroupView = new ViewBind("", "Group");
            GroupView.AddField(new ViewStyle() { FillHeight = true ,Margin=0},
                new FieldHtmlView("GroupView", OnGroupViewCreate));


            ViewBind Sub = new ViewBind("", "Sub");
            Sub.AddField(new ViewStyle(54) { Margin = 0 },
                new FieldHtmlView("SubTitle", OnSubTitleCreate));
            Sub.AddField(new ViewStyle() { FillHeight = true, Margin = 0 },
                new FieldHtmlList("SubList", OnSubListCreate));


            ViewBind Nav = new ViewBind("", "Nav");
            Nav.AddGroupField(new ViewStyle("54,100%") { FillHeight = true ,Margin=0}, GroupView, Sub);
            Main.AddTabbedField(new ViewStyle("100%") { FillHeight = true, Margin = 0 }, MainView, Nav);

            m_ViewFrom.SetPaneView(Main);

            AddViewFrom(m_ViewFrom);
        }

        /// <summary>
        /// Main data is bound once at creation. Named clicks are registered alongside a catch-all
        /// click whose slot OnMainClick uses as the group ID.
        /// </summary>
        private void OnMainViewCreate(string kay, HtmlViewData HtmlView)
        {
            HtmlView.Event.AddClick("RareShift", OnRareShift);
            HtmlView.Event.AddClick("SwitchUser", OnSwitchUser);
            HtmlView.Event.AddClick("Close", OnClose);

            HtmlView.Event.AddClick(OnMainClick);
            HtmlView.BindData(m_MenuHandle.GetMainData());
        }
        private void OnGroupViewCreate(string kay, HtmlViewData HtmlView)
        {
            HtmlView.Event.AddClick("Close", OnClose);
            HtmlView.Event.AddClick(OnGroupClick);
        }

        private void OnSubTitleCreate(string kay, HtmlViewData HtmlView)
        {

        }

        private void OnSubListCreate(string kay, HtmlListData HtmlList)
        {
            HtmlList.Event.AddClick("Close", OnClose);
            HtmlList.Event.AddClick("CateItem", OnCateClick);
            HtmlList.Event.AddClick("MenuItem", OnMenuClick);
        }

        /// <summary>
        /// Looks the page up by name and adds it without hiding the menu, unlike OnMenuClick.
        /// </summary>
        private void OnRareShift(string ID, HtmlEventArgs Event)
        {
            BaseView View = m_ManageView.FindPage("RareShiftView");
            m_ManageView.AddPage(View);
        }

        private void OnSwitchUser(string ID, HtmlEventArgs Event)
        {
        }

        private void OnClose(string ID, HtmlEventArgs Event)
        {
            HideView();
        }

        /// <summary>
        /// The same group meta feeds both the group view and the sub title, while the sub list gets
        /// the group's sub data; each view is refreshed only after all three are bound.
        /// </summary>
        private void UpGroupMenu(string GroupID)
        {
            GroupEntityMeta Gourp = m_MenuHandle.GetGroupData(GroupID);
            m_ViewFrom.GetHtmlView("GroupView").BindData(Gourp);
            m_ViewFrom.GetHtmlView("SubTitle").BindData(Gourp);
            m_ViewFrom.GetHtmlList("SubList").BindData(m_MenuHandle.GetSubData(GroupID));

            m_ViewFrom.GetHtmlView("GroupView").RefreshData();
            m_ViewFrom.GetHtmlView("SubTitle").RefreshData();
            m_ViewFrom.GetHtmlList("SubList").RefreshData();
        }

        private void OnMainClick(string ID, HtmlEventArgs Event)
        {
            // The clicked slot is the group ID; the view switches to the Nav tab after its three
            // views are filled.
            UpGroupMenu(Event.Slot);
            m_ViewFrom.GetLayoutBind().SelectedTabView("Nav");
        }

        private void OnGroupClick(string ID, HtmlEventArgs Event)
        {
            // A null or empty slot leaves the current group shown.
            if (Event.Slot.IsNullOrEmpty()) return;
            UpGroupMenu(Event.Slot);
        }

        private void OnCateClick(string ID, HtmlEventArgs Event)
        {
            // The data source is the SubEntityList bound in UpGroupMenu; the slot names the
            // category whose expansion is toggled.
            SubEntityList SubList = m_ViewFrom.GetHtmlList("SubList").GetDataSource() as SubEntityList;
            SubList.SwitchExpand(Event.Slot);
        }
        private void OnMenuClick(string ID, HtmlEventArgs Event)
        {
            // If no page matches the slot, or the shift check fails, nothing is added and the menu
            // stays open.
            BaseView View = m_MenuHandle.GetMenuItem(Event.Slot);
            if (View == null) return;

            if (!VerifShift()) return;
            m_ManageView.AddPage(View);
            HideView();
        }

        /// <summary>
        /// 验证班次
        /// </summary>
        /// <returns></returns>
        private bool VerifShift()
        {
            // Non-Buy modules skip the check. Buy verifies the configured shop number and shift
            // SID, and when the shift is no longer active it shows an alert saying the shift was
            // handed over and to log in again. It then returns whatever Alert returns.
            if (m_ModuType != UserModuType.Buy) return true;

            if (!m_ShiftOpera.VerifActivityShift(ModuConfig.Config.ShopNo, ModuConfig.Config.ShiftSID))
            {
                return MessageView.Alert("当前班次已交接,请重新登录！");
            }
            return true;

        }

    }


    /// <summary>
    /// Pairs a key and a display name with a BaseMenu.
    /// </summary>
    class MenuGroupMeta : BaseMeta
    {
        public string Kay { get; set; }
        public string Name { get; set; }
        public BaseMenu Menu;
    }


    class MenuGroupList : BaseMetaList<MenuGroupMeta>
    {
        /// <summary>
        /// Wraps the three values in a new MenuGroupMeta and appends it.
        /// </summary>
        public void Add(string Kay, string Name, BaseMenu Menu)
        {
            this.Add(new MenuGroupMeta() { Kay = Kay, Name = Name, Menu = Menu });
        }

    }
}
