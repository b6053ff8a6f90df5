/*
 * Front-desk report menu whose Init registers no groups or pages.
 */
using ModuClientView;

namespace ModuClientViewReport
{
    // 前台菜单：报表
    public class ReportMenuView : BaseMenu
    {
        public override string GetNavName()
        {
            return "报表";
        }

        protected override void Init()
        {
        }
    }
}
