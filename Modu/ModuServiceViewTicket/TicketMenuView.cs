/*
 * Registers a menu with nav key "Ticket" and title 优惠券; its Init does nothing.
 */
using ModuServiceView;

namespace ModuServiceViewTicket
{
    // 优惠券菜单：首次提交没有这一块的视图，只有导航页
    public class TicketMenuView : BaseMenu
    {
        public override NavMeta GetNav()
        {
            return new NavMeta("Ticket", "优惠券");
        }

        protected override void Init()
        {
        }
    }
}
