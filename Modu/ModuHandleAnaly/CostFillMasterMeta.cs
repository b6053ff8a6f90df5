/*
 * Header of a cost fill record: its plan, whether it is filled per shop or as a total, the date
 * and shop, an audit flag, and an operator note and time.
 */
using ModuBase;

namespace ModuHandleAnaly
{
    // 费用填报单 Cost_FillMaster
    public class CostFillMasterMeta : BaseMeta
    {
        public string SID { get; set; } = "";
        public string PlanNo { get; set; } = "";
        public CostPlanCollType CollType { get; set; }
        public string CostDate { get; set; } = "";
        public string ShopNo { get; set; } = "";
        public int AuditFlag { get; set; }
        public string OptNote { get; set; } = "";
        public string OptTime { get; set; } = "";
    }
}
