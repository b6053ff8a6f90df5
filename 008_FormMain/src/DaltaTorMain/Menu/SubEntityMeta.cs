/*
 * One category under a menu group: its ID, name, expanded flag and menus; MenuList starts null.
 */
using ModuBase;

namespace DaltaTorMain.Menu
{
    // 菜单组下的一个分类及其菜单
    public class SubEntityMeta : BaseMeta
    {
        public string CateID { get; set; } = "";
        public string CateName { get; set; } = "";
        public bool IsExpand { get; set; }
        public ItemEntityList MenuList { get; set; }
    }
}
