/*
 * Front-desk production menu whose Init adds no groups or pages.
 */
using ModuClientView;

namespace ModuClientViewCake
{
    // 前台菜单：生产
    public class CakeMenuView : BaseMenu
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
