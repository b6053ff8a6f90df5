/*
 * TargetDay is the period's first day as yyyy-MM-dd. ActualSpeed is completion as a percent
 * rounded to two places, and it is 0 when the target is not positive.
 */
using ModuBase;

namespace ModuHandleAnaly
{
    // 考核结果：一个方案、门店、考核期的目标与完成；SubData 为各考核项（sys.vmapTostring）
    public class KpiActualMeta : BaseMeta
    {
        public string PlanNo { get; set; } = "";
        public string ShopNo { get; set; } = "";
        public string TargetDay { get; set; } = "";
        public double TargetValue { get; set; }
        public double ActualValue { get; set; }
        public double ActualSpeed { get; set; }
        public string SubData { get; set; } = "";
    }
}
