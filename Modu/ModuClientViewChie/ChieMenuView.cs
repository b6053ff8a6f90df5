/*
 * Front-desk menu for large customers, with one group holding one page.
 */
using ModuClientView;

namespace ModuClientViewChie
{
    // 前台菜单：大客户
    public class ChieMenuView : BaseMenu
    {
        public override string GetNavName()
        {
            return "大客户";
        }

        protected override void Init()
        {
            AddGroup("客户");
            Add("客户", "ChieInfoView");
        }
    }
}
