/*
 * Front-desk in/out-stock menu with one document group holding the new-order page.
 */
using ModuClientView;

namespace ModuClientViewMove
{
    // 前台菜单：出入库
    public class MoveMenuView : BaseMenu
    {
        public override string GetNavName()
        {
            return "出入库";
        }

        protected override void Init()
        {
            AddGroup("单据");
            Add("新开单据", "MoveOrderNew");
        }
    }
}
