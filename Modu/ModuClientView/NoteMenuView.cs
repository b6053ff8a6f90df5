/*
 * Front-desk menu whose Init registers no groups or pages, only a nav name.
 */
using ModuClientView;

namespace ModuClientView
{
    // 前台菜单：消息
    public class NoteMenuView : BaseMenu
    {
        public override string GetNavName()
        {
            return "消息";
        }

        protected override void Init()
        {
        }
    }
}
