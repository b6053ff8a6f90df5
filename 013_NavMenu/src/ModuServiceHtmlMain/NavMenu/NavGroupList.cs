/*
 * Wraps each top-level menu with its navigation key and display text, and finds a menu again by
 * that key. Each entry takes its key and text from the menu's navigation metadata when it is
 * added.
 */
using ModuBase;
using ModuServiceView;

namespace ModuServiceHtmlMain
{
    class NavGroupMeta : BaseMeta
    {
        public string Kay { get; set; }
        public string Text { get; set; }
        public BaseMenu Menu;

        public NavGroupMeta()
        {
        }

        public NavGroupMeta(BaseMenu menu)
        {
            BaseMenu.NavMeta Nav = menu.GetNav();
            Kay = Nav.Kay;
            Text = Nav.Name;
            Menu = menu;
        }
    }
    class NavGroupList : BaseMetaList<NavGroupMeta>
    {
        public void Add(BaseMenu menu)
        {
            Add(new NavGroupMeta(menu));
        }

        public BaseMenu FindMenu(string Kay)
        {
            foreach (var Item in base.each())
            {
                // The scan returns the first entry whose key matches, so a duplicate key hides any
                // later entry, and no match gives null.
                if (Item.Kay != Kay) continue;
                return Item.Menu;
            }
            return null;
        }
    }
}
