/*
 * Plan settings for cost filling; AuditType true makes new forms start unaudited (AuditFlag 0).
 */
using ModuBase;

namespace ModuHandleAnaly
{
    // 填报方案 Cost_PlanInfo
    public class CostPlanInfoMeta : BaseMeta
    {
        public string PlanNo { get; set; } = "";
        public CostPlanCollType CollType { get; set; }
        public bool AuditType { get; set; }
        public string CollShop { get; set; } = "";
    }
}
