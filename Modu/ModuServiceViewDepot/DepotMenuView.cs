/*
 * Init adds no groups, so any groups on this page come from registered MenuExtend objects.
 */
using ModuServiceView;

namespace ModuServiceViewDepot
{
    // 仓库管理菜单：首次提交没有这一块的视图，只有导航页
    public class DepotMenuView : BaseMenu
    {
        public override NavMeta GetNav()
        {
            return new NavMeta("Depot", "仓库管理");
        }

        protected override void Init()
        {
        }
    }
}
