/*
 * Describes one navigation page of the back-office menu: its groups of items, each opening a view
 * by type or through a callback. Groups are built once, on the first GetCroupList call, by the
 * subclass's Init and then by each registered MenuExtend. The cached list also supplies the
 * function list used for role permissions.
 */
using System;
using ModuBase;
using ModuData;
using ModuHandleBase;

namespace ModuServiceView
{
    // 后台菜单：导航页、分组与菜单项；m_Connect 在构造后赋值，分组在首次读取时创建
    public abstract class BaseMenu
    {
        public class NavMeta
        {
            public string Kay;
            public string Name;

            public NavMeta(string Kay, string Name)
            {
                this.Kay = Kay;
                this.Name = Name;
            }
        }

        public class MenuMeta
        {
            public string Kay;      //视图类型全名，回调项为参数
            public string Name;
            public AuthType[] Auth = new AuthType[0];
            public Type View;
            public Func<string, BaseView> Call;

            public string GetViewName()
            {
                return View == null ? Kay : View.Name;
            }

            public BaseView GetBaseView()
            {
                // Passing true lets Activator use a non-public parameterless constructor, such as
                // a protected one.
                return Call != null ? Call(Kay) : (BaseView)Activator.CreateInstance(View, true);
            }
        }

        public class CroupMeta
        {
            public string Kay;      //导航键.分组名
            public string Name;
            public vector<MenuMeta> MenuList = new vector<MenuMeta>();

            public vector<MenuMeta> GetMenuList()
            {
                return MenuList;
            }

            public void Add(string Name, Type View, params AuthType[] Auth)
            {
                MenuList.Add(new MenuMeta() { Kay = View.FullName, Name = Name, View = View, Auth = Auth });
            }

            public void Add(string Name, Func<string, BaseView> Call, string Param)
            {
                MenuList.Add(new MenuMeta() { Kay = Param, Name = Name, Call = Call });
            }
        }

        public ConnectManag m_Connect;
        private vector<CroupMeta> m_CroupList;
        private vector<MenuExtend> m_ExtendList = new vector<MenuExtend>();

        public abstract NavMeta GetNav();

        protected abstract void Init();

        protected internal CroupMeta AddCroup(string Name)
        {
            // The group key is the nav key plus the name, so Chart and Sales give "Chart.Sales".
            // This works only while GetCroupList is building, because m_CroupList is null before
            // that.
            CroupMeta Croup = new CroupMeta() { Kay = GetNav().Kay + "." + Name, Name = Name };
            m_CroupList.Add(Croup);
            return Croup;
        }

        /// <summary>
        /// Extensions must be added before the first GetCroupList call; once the list is cached,
        /// later ones never run.
        /// </summary>
        public void AddExtend(MenuExtend Extend)
        {
            m_ExtendList.Add(Extend);
        }

        public vector<CroupMeta> GetCroupList()
        {
            if (m_CroupList != null) return m_CroupList;
            m_CroupList = new vector<CroupMeta>();
            Init();
            // Extensions run after Init and copy m_Connect in MenuExtend.Init, so m_Connect must
            // be set before this call.
            foreach (MenuExtend Extend in m_ExtendList.each()) Extend.Init(this);
            return m_CroupList;
        }

        // 角色管理用的功能清单：每项一行，附加权限各一行（键.权限）
        public SyemFunList GetFunList()
        {
            SyemFunList List = new SyemFunList();
            foreach (CroupMeta Croup in GetCroupList().each())
            {
                foreach (MenuMeta Item in Croup.MenuList.each())
                {
                    List.Add(new smap("Kay", Item.Kay, "Name", Item.Name));
                    // Example: a view X.OrderList with Auth Check yields "X.OrderList" and
                    // "X.OrderList.Check", which is the key OrderListView tests before enabling
                    // audit.
                    foreach (AuthType Auth in Item.Auth) List.Add(new smap("Kay", Item.Kay + "." + Auth, "Name", Item.Name + "." + Auth));
                }
            }
            return List;
        }
    }
}
