/*
 * Front-desk production menu whose Init adds no groups or pages.
 */
using ModuClientView;

namespace ModuClientViewMake
{
    // 前台菜单：生产
    public class MakeMenuView : BaseMenu
    {
        public override string GetNavName()
        {
            return "生产";
        }

        protected override void Init()
        {
        }
    }
}
