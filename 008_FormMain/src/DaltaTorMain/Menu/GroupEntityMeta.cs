/*
 * Holds one menu-group tab's navigation items as an ItemEntityList, which starts null.
 */
using ModuBase;

namespace DaltaTorMain.Menu
{
    // 菜单组页签
    public class GroupEntityMeta : BaseMeta
    {
        public ItemEntityList GroupList { get; set; }
    }
}
