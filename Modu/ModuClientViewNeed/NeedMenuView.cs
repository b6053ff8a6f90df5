/*
 * Front-desk ordering menu whose Init adds no groups or pages.
 */
using ModuClientView;

namespace ModuClientViewNeed
{
    // 前台菜单：要货
    public class NeedMenuView : BaseMenu
    {
        public override string GetNavName()
        {
            return "要货";
        }

        protected override void Init()
        {
        }
    }
}
