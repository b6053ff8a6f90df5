/*
 * Front-desk menu whose Init adds one group holding two pages, each named by its class name as a
 * string.
 */
using ModuClientView;

namespace ModuClientViewCard
{
    // 前台菜单：会员卡
    public class CardMenuView : BaseMenu
    {
        public override string GetNavName()
        {
            return "会员卡";
        }

        protected override void Init()
        {
            AddGroup("会员卡");
            Add("卡查询", "CardListQuery");
            Add("卡发行", "LaunchOrderView");
        }
    }
}
