/*
 * One Cost_PlanItem row, of which only SubNo is mapped.
 */
using ModuBase;

namespace ModuHandleAnaly
{
    // 方案项目 Cost_PlanItem
    public class CostPlanItemMeta : BaseMeta
    {
        public string SubNo { get; set; } = "";
    }
}
