/*
 * Front-desk ticket menu whose Init adds no groups or pages.
 */
using ModuClientView;

namespace ModuClientViewTicket
{
    // 前台菜单：券
    public class TicketMenuView : BaseMenu
    {
        public override string GetNavName()
        {
            return "券";
        }

        protected override void Init()
        {
        }
    }
}
