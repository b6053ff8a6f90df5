/*
 * Holds one product line of a purchase plan. NeedQty comes from demand sources, ManuaQty from
 * manual sources, and PurcQty is derived from them. SuppNo decides which order the line joins at
 * audit.
 */
using ModuBase;

namespace ModuHandlePurc
{
    // 采购计划明细（Purc_PlanDetail）
    public class PurcPlanDetailMeta : BaseMeta
    {
        public string ProdNo { get; set; } = "";
        public string ProdName { get; set; } = "";
        public string SuppNo { get; set; } = "";
        public double Price { get; set; }
        public double NeedQty { get; set; }
        public double ManuaQty { get; set; }
        public double PurcQty { get; set; }
        public double PurcAmt { get; set; }

        public PurcPlanDetailMeta()
        {
        }

        public PurcPlanDetailMeta(smap Info)
        {
            SetValue(Info);
        }
    }
}
