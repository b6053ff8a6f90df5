/*
 * Front-desk statistics menu whose Init adds no groups or pages.
 */
using ModuClientView;

namespace ModuClientViewStat
{
    // 前台菜单：统计
    public class StatMenuView : BaseMenu
    {
        public override string GetNavName()
        {
            return "统计";
        }

        protected override void Init()
        {
        }
    }
}
