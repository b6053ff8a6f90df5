/*
 * Init adds no groups, so any groups on this page come from registered MenuExtend objects.
 */
using ModuServiceView;

namespace ModuServiceViewChie
{
    // 大客户菜单：首次提交没有这一块的视图，只有导航页
    public class ChieMenuView : BaseMenu
    {
        public override NavMeta GetNav()
        {
            return new NavMeta("Chie", "大客户");
        }

        protected override void Init()
        {
        }
    }
}
