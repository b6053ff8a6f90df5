/*
 * StartTime and EndTime may be empty, meaning open-ended; KpiQuery clips its query range to them.
 */
using ModuBase;

namespace ModuHandleAnaly
{
    // 考核方案 KPI_PlanInfo
    public class KpiPlanInfoMeta : BaseMeta
    {
        public string PlanNo { get; set; } = "";
        public string PlanName { get; set; } = "";
        public KpiFreqType FreqType { get; set; }
        public string StartTime { get; set; } = "";
        public string EndTime { get; set; } = "";
    }
}
