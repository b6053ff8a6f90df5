/*
 * Keeps navigation menu entries in adding order, each pairing a BaseMenu menu with its group name;
 * Kay and Name read through to that menu.
 */
using ModuBase;
using ModuServiceView;

namespace ModuServiceHtmlMain
{
    // 导航菜单项列表（带所属分组名）
    class NavMenuList : vector<NavMenuList.NavMenuMeta>
    {
        public class NavMenuMeta
        {
            public string Croup;
            public BaseMenu.MenuMeta Menu;
            public string Kay { get { return Menu.Kay; } }
            public string Name { get { return Menu.Name; } }
        }

        public void AddMenu(string Croup, BaseMenu.MenuMeta Menu)
        {
            Add(new NavMenuMeta() { Croup = Croup, Menu = Menu });
        }
    }
}
