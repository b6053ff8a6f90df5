/*
 * Typed list of CostPlanItemMeta rows, filled from Cost_PlanItem queries.
 */
using ModuBase;

namespace ModuHandleAnaly
{
    public class CostPlanItemList : BaseMetaList<CostPlanItemMeta>
    {
    }
}
