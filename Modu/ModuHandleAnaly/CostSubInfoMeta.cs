/*
 * A cost item with its amount limit. LimitMin and LimitMax apply to Range, and LimitTemp holds the
 * comma-separated allowed amounts for DefinitionData.
 */
using ModuBase;

namespace ModuHandleAnaly
{
    // 费用项目 Cost_SubInfo
    public class CostSubInfoMeta : BaseMeta
    {
        public string SubNo { get; set; } = "";
        public string SubName { get; set; } = "";
        public string CateNo { get; set; } = "";
        public CostSubLimitTyep LimitTyep { get; set; }
        public double LimitMin { get; set; }
        public double LimitMax { get; set; }
        public string LimitTemp { get; set; } = "";
    }
}
