/*
 * Subclasses fill a flat list of groups and items in Init. InitMenu stores the connection, clears
 * the list and calls Init, so calling it again rebuilds the list rather than appending to it. Item
 * keys are the namespace of the runtime subclass plus the view name.
 */
using ModuBase;
using ModuData;

namespace ModuClientView
{
    // 前台菜单组：分组与菜单项，菜单键为 导航（菜单类的命名空间）.页面类名，页面由该导航的 MenuExtend 提供
    public abstract class BaseMenu
    {
        public enum ItemType
        {
            Group,
            Item,
        }

        public class MenuMeta
        {
            public string Kay;
            public string Name;
            public ItemType Type;
        }

        private vector<MenuMeta> m_MenuList = new vector<MenuMeta>();
        protected ConnectManag m_Connect;

        public abstract string GetNavName();
        protected abstract void Init();

        public void InitMenu(ConnectManag Connect)
        {
            m_Connect = Connect;
            m_MenuList.Clear();
            Init();
        }

        protected void AddGroup(string Name)
        {
            m_MenuList.Add(new MenuMeta() { Name = Name, Type = ItemType.Group });
        }

        protected void Add(string Name, string View)
        {
            // E.g. a subclass in namespace A.B adding view "SaleView" gives the key
            // "A.B.SaleView".
            m_MenuList.Add(new MenuMeta() { Kay = GetType().Namespace + "." + View, Name = Name, Type = ItemType.Item });
        }

        public vector<MenuMeta> GetMenuList()
        {
            return m_MenuList;
        }

        // 本菜单没有自己的页面类
        public BaseView GetMenuItem(string ID)
        {
            // The shown body returns null for every ID.
            return null;
        }

        public string FindMenuKay(string Name)
        {
            // Groups have no key and are skipped. Keys are matched by the suffix "." + Name, and
            // "" is returned when nothing matches.
            MenuMeta Item = m_MenuList.Find(s => s.Kay != null && s.Kay.EndsWith("." + Name));
            return Item == null ? "" : Item.Kay;
        }
    }
}
