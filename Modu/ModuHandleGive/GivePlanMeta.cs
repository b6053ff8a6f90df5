/*
 * Holds one gift plan. IsGivePlan reports whether the plan gives anything: a positive Income or
 * Score, or any list that is not null. LoadPlan creates lists only when rows exist, so null means
 * none of that kind.
 */
using ModuBase;
using ModuHandleCard;
using ModuHandleDisc;
using ModuHandleTicket;

namespace ModuHandleGive
{
    // 赠送方案：Give_PlanInfo（充值 Income、积分 Score）及其商品、组合商品、券；各表为空时为 null
    public class GivePlanMeta : BaseMeta
    {
        public string PrefNo { get; set; } = "";
        public string PrefName { get; set; } = "";
        public double Income { get; set; }
        public double Score { get; set; }
        public int CumulNum { get; set; } = 1;
        public BaseMetaList<ProdRangeMeta> ProdRange;
        public ProdMealList ProdMeal;
        public BaseMetaList<TicketRangeMeta> TicketRange;
        public BaseMetaList<BeneTypeInfoMeta> BeneList;
        public BaseMetaList<DrawPlanMeta> DrawList;

        public bool IsGivePlan()
        {
            return Income > 0 || Score > 0 || ProdRange != null || ProdMeal != null || TicketRange != null || BeneList != null || DrawList != null;
        }
    }
}
