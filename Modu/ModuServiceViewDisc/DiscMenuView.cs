/*
 * Init adds no groups, so any groups on this page come from registered MenuExtend objects.
 */
using ModuServiceView;

namespace ModuServiceViewDisc
{
    // 营销管理菜单：首次提交没有这一块的视图，只有导航页
    public class DiscMenuView : BaseMenu
    {
        public override NavMeta GetNav()
        {
            return new NavMeta("Disc", "营销管理");
        }

        protected override void Init()
        {
        }
    }
}
