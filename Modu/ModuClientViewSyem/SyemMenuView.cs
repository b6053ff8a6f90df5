/*
 * Front-desk system menu whose Init adds no groups or pages.
 */
using ModuClientView;

namespace ModuClientViewSyem
{
    // 前台菜单：系统
    public class SyemMenuView : BaseMenu
    {
        public override string GetNavName()
        {
            return "系统";
        }

        protected override void Init()
        {
        }
    }
}
