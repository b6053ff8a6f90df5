/*
 * GetCroupList gets no groups from the empty Init; any groups come from extensions added through
 * AddExtend.
 */
using ModuServiceView;

namespace ModuServiceViewChart
{
    // 数据分析菜单：分组由 ChartMenuExtend 追加
    public class ChartMenuView : BaseMenu
    {
        public override NavMeta GetNav()
        {
            return new NavMeta("Chart", "数据分析");
        }

        protected override void Init()
        {
        }
    }
}
