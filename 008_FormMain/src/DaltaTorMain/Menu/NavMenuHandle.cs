/*
 * Builds the main form's navigation menus and resolves menu IDs or names to views. The constructor
 * picks the top-level menu groups from the business type and operator type, then initialises them
 * and a fixed set of extension menus. GetMainData and GetGroupData list the groups that pass the
 * hiding and permission filters. GetSubData expands one group into sections of permitted items.
 * GetMenuItem and FindMenuItem search the extension menus before the groups.
 */
using ModuBase;
using ModuBusin;
using ModuClientView;
using ModuClientViewCake;
using ModuClientViewCard;
using ModuClientViewChie;
using ModuClientViewMake;
using ModuClientViewMove;
using ModuClientViewNeed;
using ModuClientViewRare;
using ModuClientViewReport;
using ModuClientViewStat;
using ModuClientViewSyem;
using ModuClientViewTicket;
using ModuData;
using ModuHandleBase;
using DaltaTorCard;
using DaltaTorChie;
using DaltaTorMove;
using DaltaTorRare;
using System;
using System.Collections.Generic;
using System.Linq;


namespace DaltaTorMain.Menu
{
    /// <summary>
    /// 菜单处理
    /// </summary>
    internal class NavMenuHandle
    {
        #region 变量
        /// <summary>
        /// 数据库连接委托
        /// </summary>
        private ConnectManag m_Connect;

        /// <summary>
        /// 权限菜单
        /// </summary>
        private FunHandle m_FunHandle;

        /// <summary>
        /// 业务类型
        /// </summary>
        private BusinType m_BusinType;

        /// <summary>
        /// 操作员类型
        /// </summary>
        private UserModuType m_ModuType;

        /// <summary>
        /// 菜单列表
        /// </summary>
        private MenuGroupList m_MenuList;

        /// <summary>
        /// 扩展菜单
        /// </summary>
        private vector<MenuExtend> m_ExtendList;
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="Connect">数据库连接委托</param>
        /// <param name="ModuType">操作员类型</param>
        public NavMenuHandle(ConnectManag Connect,UserModuType ModuType)
        {
            // The business type and operator type must be set before InitMenu runs, because it
            // chooses which groups to build from them.
            m_Connect   = Connect;
            m_BusinType = BusinOpera.GetBusinType(Connect.GetBusinNo());
            m_ModuType  = ModuType;
            m_FunHandle = new FunHandle(Connect);

            InitMenu();
            InitExtend();
        }
        #endregion

        #region 菜单逻辑
        /// <summary>
        /// 初始化菜单
        /// </summary>
        private void InitMenu()
        {
            MenuGroupList List = new MenuGroupList();
            // The Cake business type is checked before operator type, so a Cake business gets the
            // Cake layout whatever the operator is. Any other combination that is neither ShopUser
            // nor FactUser leaves the list empty. Every later lookup then yields an empty list or
            // null.
            if (m_BusinType == BusinType.Cake)
            {
                List.Add("Card", "卡"     , new CardMenuView());
                List.Add("Ticket", "券"   , new TicketMenuView());
                List.Add("Rare", "其他"   , new RareMenuView(false));
                List.Add("Move", "出入库" , new MoveMenuView());
                List.Add("Need", "要货"   , new NeedMenuView());
                List.Add("Cake", "门店生产" , new CakeMenuView());
                List.Add("Stat", "统计"   , new StatMenuView());
                List.Add("Report", "报表" , new ReportMenuView());
                List.Add("Syem", "系统"   , new SyemMenuView());
            }
            else if (m_ModuType == UserModuType.ShopUser)
            {
                List.Add("Card", "卡"     , new CardMenuView());
                List.Add("Ticket", "券"   , new TicketMenuView());
                List.Add("Chie", "大客户" , new ChieMenuView());
                List.Add("Rare", "其他"   , new RareMenuView(false));
                List.Add("Move", "出入库" , new MoveMenuView());
                List.Add("Need", "要货"   , new NeedMenuView());
                List.Add("Cake", "生产"   , new CakeMenuView());
                List.Add("Stat", "统计"   , new StatMenuView());
                List.Add("Report", "报表" , new ReportMenuView());
                List.Add("Note", "消息"   , new NoteMenuView());
                List.Add("Syem", "系统"   , new SyemMenuView());
            }
            else if (m_ModuType == UserModuType.FactUser)
            {
                List.Add("Make", "生产"   , new MakeMenuView());
                List.Add("Move", "出入库"   , new MoveMenuView());
                List.Add("Need", "要货"   , new NeedMenuView());
                List.Add("Chie", "大客户" , new ChieMenuView());
                List.Add("Rare", "其他"   , new RareMenuView(false));
                List.Add("Stat", "统计"   , new StatMenuView());
                List.Add("Report", "报表" , new ReportMenuView());
                List.Add("Note", "消息"   , new NoteMenuView());
                List.Add("Syem", "系统"   , new SyemMenuView());
            }

            // Each group receives the connection through its own InitMenu before the list is
            // published to m_MenuList.
            foreach (MenuGroupMeta Item in List.each())
            {
                Item.Menu.InitMenu(m_Connect);
            }
            m_MenuList = List;
        }

        /// <summary>
        /// 初始化扩展菜单
        /// </summary>
        private void InitExtend()
        {
            vector<MenuExtend> List = new vector<MenuExtend>();
            List.Add(new CardMenuExtend());
            List.Add(new MoveMenuExtend());
            List.Add(new ChieMenuExtend());
            List.Add(new RareMenuExtend());

            // Extension menus are registered for every business and operator type, and their
            // InitMenu takes no connection.
            foreach (MenuExtend Item in List.each())
            {
                Item.InitMenu();
            }
            m_ExtendList = List;
        }

        /// <summary>
        /// 是否隐藏菜单
        /// </summary>
        /// <param name="Kay">菜单键</param>
        /// <param name="Name">菜单名</param>
        /// <returns>是否隐藏</returns>
        private bool IsHide(string Kay,string Name)
        {
            // Hiding applies only to the Cake business; for any other type nothing is hidden. The
            // key "Chie" hides a whole entry, and the names below must match exactly.
            if (m_BusinType != BusinType.Cake) return false;
            if (Kay == "Chie") return true;

            if (Name == "批量发卡"     ) return true;
            if (Name == "券转充值"     ) return true;
            if (Name == "卡调拨"       ) return true;
            if (Name == "券转换"       ) return true;
            if (Name == "券调拨"       ) return true;
            if (Name == "配送"         ) return true;
            if (Name == "预订转货"     ) return true;
            if (Name == "生产消耗统计" ) return true;
            if (Name == "业绩统计"     ) return true;
            if (Name == "门店列表"     ) return true;
            return false;
        }

        /// <summary>
        /// 验证权限
        /// </summary>
        /// <param name="Menu">菜单</param>
        /// <returns>是否有权限</returns>
        private bool VerifyFun(BaseMenu Menu)
        {
            // A group counts as permitted as soon as one item key passes IsFun. Items with a null
            // key are skipped, and a group with no permitted item, or no items at all, returns
            // false.
            foreach (BaseMenu.MenuMeta Item in Menu.GetMenuList().each())
            {
                if (Item.Kay == null) continue;

                if (m_FunHandle.IsFun(Item.Kay))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 查找菜单分组
        /// </summary>
        /// <param name="ID">编码</param>
        /// <returns>菜单</returns>
        private BaseMenu FindMenuSub(string ID)
        {
            // Matching is by key, and the first match wins if keys repeat; an unknown ID gives
            // null.
            foreach (MenuGroupMeta Item in m_MenuList.each())
            {
                if(Item.Kay == ID) return Item.Menu;
            }
            return null;
        }

        /// <summary>
        /// 获取大菜单
        /// </summary>
        /// <returns>菜单</returns>
        private ItemEntityList GetMenuGroup()
        {
            ItemEntityList ItemList = new ItemEntityList();
            foreach (MenuGroupMeta Item in m_MenuList.each())
            {
                // The empty key means only the name checks in IsHide can hide a group here, tested
                // against the group's nav name. The entry itself uses the key and label registered
                // in InitMenu.
                if (IsHide("", Item.Menu.GetNavName())) continue;
                if (!VerifyFun(Item.Menu)) continue;

                ItemList.Add(new ItemEntityMeta(Item.Kay, Item.Name));
            }
            return ItemList;
        }
        #endregion

        #region 导航数据
        /// <summary>
        /// 获取主数据
        /// </summary>
        /// <returns>数据</returns>
        public MainEntityMeta GetMainData()
        {
            SignMeta Sign = new SignMeta(m_Connect.GetSignInfo());
            MainEntityMeta Info = new MainEntityMeta();
            Info.UserName  = Sign.UserName;
            Info.DeptName  = "测试1店";
            Info.RoleName  = "收银员";
            Info.GroupList = GetMenuGroup();

            return Info;
        }

        /// <summary>
        /// 获取分组菜单
        /// </summary>
        /// <param name="GroupID">分组编码</param>
        /// <returns>分组菜单</returns>
        public GroupEntityMeta GetGroupData(string GroupID)
        {
            GroupEntityMeta Model = new GroupEntityMeta();
            Model.GroupList = GetMenuGroup();
            // Only entries whose ID equals GroupID are marked active; an unknown GroupID leaves
            // all of them inactive.
            Model.GroupList.Where(s => s.ID == GroupID).ForEach(s => s.IsActive = true);

            return Model;
        }

        /// <summary>
        /// 获取二级菜单
        /// </summary>
        /// <param name="GroupID">一级菜单</param>
        /// <returns>菜单</returns>
        public SubEntityList GetSubData(string GroupID)
        {
            BaseMenu Menu = FindMenuSub(GroupID);
            // An unknown group ID returns null, not an empty list, so callers must check for null.
            if (Menu == null) return null;

            // This first section collects any items that appear before the first Group header,
            // titled with the menu's nav name.
            SubEntityMeta SubGroup = new SubEntityMeta();
            SubGroup.CateID   = "Cate";
            SubGroup.CateName = Menu.GetNavName();
            SubGroup.MenuList = new ItemEntityList();

            int GroupNo = 0;
            SubEntityList SubList = new SubEntityList();
            foreach (BaseMenu.MenuMeta Item in Menu.GetMenuList().each())
            {
                if (IsHide(Item.Kay,Item.Name)) continue;

                // A Group header closes the current section and starts a new one. The closed
                // section is kept only if it has items, so a header whose items were all filtered
                // out produces nothing. Example: [A, header X, B (no permission), header Y, C]
                // gives "Cate" with A and "Cate1" with C, while "Cate0" for X is dropped.
                if (Item.Type == BaseMenu.ItemType.Group)
                {
                    if (SubGroup.MenuList.size() > 0)
                    {
                        SubList.Add(SubGroup);
                    }

                    SubGroup          = new SubEntityMeta();
                    // The post-increment makes the first header's section "Cate0", the second
                    // "Cate1", and so on. This keeps them distinct from the leading "Cate".
                    SubGroup.CateID   = "Cate" + GroupNo++.ToStr();
                    SubGroup.CateName = Item.Name;
                    // Only header sections are explicitly marked expanded; the leading section
                    // keeps its default.
                    SubGroup.IsExpand = true;
                    SubGroup.MenuList = new ItemEntityList();
                }
                else
                {
                    // Each leaf item needs its own permission, even when its group passed
                    // VerifyFun.
                    if (!m_FunHandle.IsFun(Item.Kay)) continue;
                    SubGroup.MenuList.Add(new ItemEntityMeta(Item.Kay, Item.Name));
                }
            }
            // The last open section has no following header to close it, so it is flushed here
            // under the same non-empty rule.
            if (SubGroup.MenuList.size() > 0)
            {
                SubList.Add(SubGroup);
            }
            return SubList;
        }
        #endregion

        #region 查找菜单
        /// <summary>
        /// 查找菜单UI
        /// </summary>
        /// <param name="ID">编码</param>
        /// <returns>菜单UI</returns>
        public BaseView GetMenuItem(string ID)
        {
            // Extension menus are searched first, so an ID they resolve takes precedence over the
            // same ID in a group. The lookup goes by ID only; no permission or hiding check is
            // made here.
            foreach (MenuExtend Item in m_ExtendList.each())
            {
                BaseView View = Item.GetMenuItem(ID);
                if (View != null) return View;
            }

            foreach (MenuGroupMeta Item in m_MenuList.each())
            {
                BaseView View = Item.Menu.GetMenuItem(ID);
                if (View != null) return View;
            }
            return null;
        }


        /// <summary>
        /// 查找菜单
        /// </summary>
        /// <param name="Name">菜单名称</param>
        /// <returns>菜单界面</returns>
        public BaseView FindMenuItem(string Name)
        {
            // An extension that does not know the name, or whose key yields no view, passes the
            // search on to the next one.
            foreach (MenuExtend Item in m_ExtendList.each())
            {
                string ExtendKay = Item.FindMenuKay(Name);
                if (sys.IsNullOrEmpty(ExtendKay)) continue;

                BaseView View = Item.GetMenuItem(ExtendKay);
                if (View != null) return View;
            }

            foreach (MenuGroupMeta Item in m_MenuList.each())
            {
                string MenuKay = Item.Menu.FindMenuKay(Name);
                if (sys.IsNullOrEmpty(MenuKay)) continue;

                // In the groups, the first one that maps the name to a key ends the search. Its
                // GetMenuItem result is returned as is, even when that result is null.
                return Item.Menu.GetMenuItem(MenuKay);
            }
            return null;
        }
        #endregion
    }
}
