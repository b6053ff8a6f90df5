/*
 * Init adds no groups, so any groups on this page come from registered MenuExtend objects.
 */
using ModuServiceView;

namespace ModuServiceViewCard
{
    // 会员卡菜单：首次提交没有这一块的视图，只有导航页
    public class CardMenuView : BaseMenu
    {
        public override NavMeta GetNav()
        {
            return new NavMeta("Card", "会员卡");
        }

        protected override void Init()
        {
        }
    }
}
