/*
 * Builds the navigation menu for one business type and filters what it shows. The constructor
 * picks the menu modules for that type, hands each one the shared connection, and registers a
 * role-function callback. Every query method then runs groups and items through IsHide, which
 * matches on display name and, for a few names, on a key prefix. The connection must be stored
 * before any module is added, because Add copies it into each menu.
 */
using System;
using System.Collections.Generic;
using ModuBase;
using ModuBusin;
using ModuHandleBase;
using ModuHandleCorp;
using ModuServiceView;
using ModuServiceViewDict;
using ModuServiceViewDisc;
using ModuServiceViewCard;
using ModuServiceViewTicket;
using ModuServiceViewShop;
using ModuServiceViewNeed;
using ModuServiceViewPurc;
using ModuServiceViewReport;
using ModuServiceViewSyem;
using ModuServiceViewChie;
using ModuServiceViewMake;
using ModuServiceViewDepot;
using ModuServiceViewAnaly;
using ModuServiceViewFina;
using ModuServiceViewTrack;
using ModuServiceViewChart;
using ModuServiceHtmlChart;

namespace ModuServiceHtmlMain
{
    /// <summary>
    ///  菜单处理类
    /// </summary>
    class NavMenuHandle
    {
        /// <summary>
        /// Shared with every added menu by Add; it is set before the modules are created so that
        /// none of them gets a null connection.
        /// </summary>
        private ModuData.ConnectManag m_Connect;
        /// <summary>
        /// Fixed for the object's lifetime; it decides both which modules the constructor adds and
        /// which names IsHide drops.
        /// </summary>
        private BusinType m_BusinType;
        /// <summary>
        /// Initialised here rather than in the constructor because the constructor's Add calls
        /// write to it straight away.
        /// </summary>
        private NavGroupList m_NavList = new NavGroupList();

        public NavMenuHandle(BusinType Type,
                             ModuData.ConnectManag Connect)
        {
            m_BusinType = Type;
            // This assignment must come before the Add calls below, since Add reads m_Connect.
            m_Connect = Connect;
            // Each branch lists its modules in the order they are appended to m_NavList, which is
            // also the order GetMenuList() walks. A type outside these four branches gets an empty
            // menu list.
            if (Type == BusinType.Dot)
            {
                Add(new DictMenuView());
                Add(new DiscMenuView());
                Add(new CardMenuView());
                Add(new TicketMenuView());
                Add(new ShopMenuView());
                Add(new NeedMenuView());
                Add(new PurcMenuView());
                Add(new ReportMenuView());
                Add(new SyemMenuView());
            }
            else if (Type == BusinType.Fac)
            {
                Add(new DictMenuView());
                Add(new DiscMenuView());
                Add(new CardMenuView());
                Add(new TicketMenuView());
                Add(new ShopMenuView());
                Add(new NeedMenuView());
                Add(new ChieMenuView());
                Add(new PurcMenuView());
                Add(new MakeMenuView());
                Add(new DepotMenuView());
                Add(new AnalyMenuView());
                Add(new FinaMenuView());
                Add(new ReportMenuView());
                Add(new SyemMenuView());
            }
            else if (Type == BusinType.Ware)
            {
                Add(new DictMenuView());
                Add(new DiscMenuView());
                Add(new CardMenuView());
                Add(new TicketMenuView());
                Add(new ShopMenuView());
                Add(new NeedMenuView());
                Add(new ChieMenuView());
                Add(new PurcMenuView());
                Add(new DepotMenuView());
                Add(new AnalyMenuView());
                Add(new FinaMenuView());
                Add(new ReportMenuView());
                Add(new SyemMenuView());
            }
            else if (Type == BusinType.Corp)
            {
                Add(new DictMenuView());
                Add(new DiscMenuView());
                Add(new CardMenuView());
                Add(new TicketMenuView());
                Add(new ShopMenuView());
                Add(new NeedMenuView());
                Add(new ChieMenuView());
                Add(new PurcMenuView());
                Add(new MakeMenuView());
                Add(new DepotMenuView());
                Add(new TrackMenuView());
                Add(new AnalyMenuView());
                Add(new FinaMenuView());
                Add(new ReportMenuView());
                // Only the Corp branch attaches an extension; it is added to the chart menu before
                // the menu is placed in the list.
                Add(new ChartMenuView(), new ChartMenuExtend());
                Add(new SyemMenuView());
            }
            // Registered after all modules are added. The callback reads m_NavList when it is
            // invoked, not when it is registered.
            RoleDefine.SetManagRole(OnCreateRoleFun);
        }

        /// <summary>
        ///  添加菜单
        /// </summary>
        /// <param name="Menu"></param>
        void Add(BaseMenu Menu, MenuExtend Extend = null)
        {
            // Overwrites whatever connection the menu held, so every module uses this handle's
            // connection.
            Menu.m_Connect = m_Connect;
            if (Extend != null) Menu.AddExtend(Extend);
            m_NavList.Add(Menu);
        }

        /// <summary>
        ///  创建角色功能
        /// </summary>
        /// <returns></returns>
        SyemFunList OnCreateRoleFun()
        {
            // Joins the function lists of all added menus in list order. Nothing here removes
            // duplicates or applies IsHide, so hidden entries still contribute their functions.
            SyemFunList Fun = new SyemFunList();
            foreach (var Itme in m_NavList.each())
            {
                Itme.Menu.GetCroupList();
                Fun.AddRange(Itme.Menu.GetFunList());
            }
            return Fun;
        }

        /// <summary>
        /// 获取角色功能
        /// </summary>
        /// <returns></returns>
        RoleFunList GetRoleFun()
        {
            SignManag Sign = new SignManag(m_Connect);

            FunOpera Fun = new FunOpera(m_Connect);
            return Fun.GetFunList(Sign.GetSign().AuthRole);
        }

        /// <summary>
        ///  菜单是否隐藏
        /// </summary>
        /// <param name="Name"></param>
        /// <returns></returns>
        bool IsHide(string Kay,string Name)
        {
            // Names are compared for exact equality, so a differently spelled name is not hidden.
            // The Dot type hides the most entries, mainly factory, warehouse and permission items.
            if (m_BusinType == BusinType.Dot)
            {
                if (Name == "价格管理") return true;
                if (Name == "商品生产") return true;
                // This name is hidden only when its key starts with Dict. For example, Kay
                // "DictShop" is hidden, but the same name under a key starting with Shop stays
                // visible.
                if (Name == "门店管理" && sys.SubString(Kay, 0, 4) == "Dict") return true;
                if (Name == "配送类型") return true;
                if (Name == "会员运营") return true;
                if (Name == "大客户") return true;
                if (Name == "大客户生产") return true;
                if (Name == "门店配送统计") return true;
                if (Name == "门店退货统计") return true;
                if (Name == "门店转货统计") return true;
                if (Name == "原料消耗") return true;
                if (Name == "工厂生产") return true;
                if (Name == "卡调拨") return true;
                if (Name == "券调拨") return true;
                if (Name == "通知管理") return true;
                if (Name == "存款账号") return true;
                if (Name == "销售限制") return true;
                if (Name == "工厂用户") return true;
                if (Name == "仓库用户") return true;
                if (Name == "工厂权限") return true;
                if (Name == "仓库权限") return true;
                if (Name == "门店权限") return true;
                if (Name == "审核权限") return true;
                if (Name == "自定义字段") return true;
            }
            else if (m_BusinType == BusinType.Fac)
            {
                // Fac and Ware hide the same six names. A change to one list has to be copied to
                // the other to keep them matching.
                if (Name == "生产工艺") return true;
                if (Name == "辅助单位") return true;
                if (Name == "替代设置") return true;
                if (Name == "作业设置") return true;
                if (Name == "智能营销") return true;
                if (Name == "营销统计") return true;
            }
            else if (m_BusinType == BusinType.Ware)
            {
                if (Name == "生产工艺") return true;
                if (Name == "辅助单位") return true;
                if (Name == "替代设置") return true;
                if (Name == "作业设置") return true;
                if (Name == "智能营销") return true;
                if (Name == "营销统计") return true;
            }
            else if (m_BusinType == BusinType.Corp)
            {
                // Corp hides only one entry, and only when its key starts with Depot.
                if (Name == "批次" && sys.SubString(Kay, 0, 5) == "Depot") return true;
            }
            return false;
        }

        /// <summary>
        ///  获取菜单列表
        /// </summary>
        /// <returns></returns>
        public NavGroupList GetNavList()
        {
            // Returns the internal list itself. Callers see every module, including those whose
            // groups IsHide would drop.
            return m_NavList;
        }

        /// <summary>
        /// 获取菜单分组
        /// </summary>
        /// <returns></returns>
        public vector<BaseMenu.CroupMeta> GetCroupList(BaseMenu Menu)
        {
            vector<BaseMenu.CroupMeta> List = new vector<BaseMenu.CroupMeta>();
            // Only the groups are filtered; the items inside a kept group are returned unfiltered
            // through the group.
            foreach (var Item in Menu.GetCroupList().each())
            {
                if (IsHide(Item.Kay, Item.Name)) continue;
                List.Add(Item);
            }
            return List;
        }

        /// <summary>
        /// 获取菜单列表
        /// </summary>
        /// <param name="Croup"></param>
        /// <returns></returns>
        public NavMenuList GetMenuList(BaseMenu.CroupMeta Croup)
        {
            NavMenuList List = new NavMenuList();
            // The group itself is not checked here. Callers should pass a group taken from
            // GetCroupList if they want hidden groups left out.
            foreach (var Item in Croup.GetMenuList().each())
            {
                if (IsHide(Item.Kay, Item.Name)) continue;
                List.AddMenu(Croup.Name, Item);
            }
            return List;
        }
        public NavMenuList GetMenuList()
        {
            NavMenuList List = new NavMenuList();
            foreach (var Nav in m_NavList.each())
            {
                vector<BaseMenu.CroupMeta> Cropu = Nav.Menu.GetCroupList();
                foreach (var Item in Cropu.each())
                {
                    // A hidden group drops all of its items, even those whose own names would pass
                    // IsHide.
                    if (IsHide(Item.Kay, Item.Name)) continue;
                    foreach (var Sub in Item.GetMenuList().each())
                    {
                        if (IsHide(Sub.Kay, Sub.Name)) continue;
                        // Each item is recorded under its group's name, so items from different
                        // modules end up in one flat list keyed by group name.
                        List.AddMenu(Item.Name, Sub);
                    }
                }
            }
            return List;
        }
    }
}
