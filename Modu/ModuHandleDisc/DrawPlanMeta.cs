/*
 * A lucky-draw plan's number and name.
 */
using ModuBase;

namespace ModuHandleDisc
{
    // 抽奖方案
    public class DrawPlanMeta : BaseMeta
    {
        public string DrawNo { get; set; } = "";
        public string DrawName { get; set; } = "";
    }
}
