/*
 * Init adds no groups, so any groups on this page come from registered MenuExtend objects.
 */
using ModuServiceView;

namespace ModuServiceViewReport
{
    // 统计报表菜单：首次提交没有这一块的视图，只有导航页
    public class ReportMenuView : BaseMenu
    {
        public override NavMeta GetNav()
        {
            return new NavMeta("Report", "统计报表");
        }

        protected override void Init()
        {
        }
    }
}
