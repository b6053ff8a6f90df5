/*
 * Holds a purchase order header, one per supplier of an audited plan. PurcSum is the total of its
 * lines, and ArriveSum adds each confirmed arrival's amount.
 */
using ModuBase;

namespace ModuHandlePurc
{
    // 采购订单（Purc_OrderMaster）
    public class PurcOrderMasterMeta : BaseMeta
    {
        public string SID { get; set; } = "";
        public string PurcNo { get; set; } = "";
        public string ShopNo { get; set; } = "";
        public string SuppNo { get; set; } = "";
        public string PlanSID { get; set; } = "";
        public double PurcSum { get; set; }
        public double ArriveSum { get; set; }
        public string OptTime { get; set; } = "";

        public PurcOrderMasterMeta(smap Info)
        {
            SetValue(Info);
        }
    }
}
