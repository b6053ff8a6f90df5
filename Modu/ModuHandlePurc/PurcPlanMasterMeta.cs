/*
 * Holds the purchase plan header. PurcSum is recomputed from line amounts on each save, and
 * AuditFlag becomes Audited once orders have been generated from the plan.
 */
using ModuBase;
using ModuHandleBase;

namespace ModuHandlePurc
{
    // 采购计划（Purc_PlanMaster）
    public class PurcPlanMasterMeta : BaseMeta
    {
        public string SID { get; set; } = "";
        public string PurcNo { get; set; } = "";
        public string ShopNo { get; set; } = "";
        public string PurcTime { get; set; } = "";
        public double PurcSum { get; set; }
        public string OptNote { get; set; } = "";
        public string OptTime { get; set; } = "";
        public AuditState AuditFlag { get; set; }

        public PurcPlanMasterMeta()
        {
        }

        public PurcPlanMasterMeta(smap Info)
        {
            SetValue(Info);
        }
    }
}
