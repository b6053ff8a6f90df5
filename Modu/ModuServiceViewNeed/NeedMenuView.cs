/*
 * Init adds no groups, so any groups on this page come from registered MenuExtend objects.
 */
using ModuServiceView;

namespace ModuServiceViewNeed
{
    // 要货管理菜单：首次提交没有这一块的视图，只有导航页
    public class NeedMenuView : BaseMenu
    {
        public override NavMeta GetNav()
        {
            return new NavMeta("Need", "要货管理");
        }

        protected override void Init()
        {
        }
    }
}
