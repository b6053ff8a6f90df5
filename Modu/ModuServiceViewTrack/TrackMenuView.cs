/*
 * Registers a menu with nav key "Track" and title 批次追溯; its Init does nothing.
 */
using ModuServiceView;

namespace ModuServiceViewTrack
{
    // 批次追溯菜单：首次提交没有这一块的视图，只有导航页
    public class TrackMenuView : BaseMenu
    {
        public override NavMeta GetNav()
        {
            return new NavMeta("Track", "批次追溯");
        }

        protected override void Init()
        {
        }
    }
}
