/*
 * Init adds no groups, so any groups on this page come from registered MenuExtend objects.
 */
using ModuServiceView;

namespace ModuServiceViewDict
{
    // 基础资料菜单：首次提交没有这一块的视图，只有导航页
    public class DictMenuView : BaseMenu
    {
        public override NavMeta GetNav()
        {
            return new NavMeta("Dict", "基础资料");
        }

        protected override void Init()
        {
        }
    }
}
