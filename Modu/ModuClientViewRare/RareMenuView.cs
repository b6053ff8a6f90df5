/*
 * Front-desk "other" menu with two groups, shift handover and takeaway orders, holding one page
 * each.
 */
using ModuClientView;

namespace ModuClientViewRare
{
    // 前台菜单：其他
    public class RareMenuView : BaseMenu
    {
        // 调用方都传 false，菜单项与之无关
        public RareMenuView(bool Param)
        {
        }

        public override string GetNavName()
        {
            return "其他";
        }

        protected override void Init()
        {
            AddGroup("班次");
            Add("班次交接", "RareShiftView");
            AddGroup("外卖");
            Add("外卖订单", "TakeOrderView");
        }
    }
}
