/*
 * One purchase-plan source row, filled from a row map through SetValue.
 * PurcSourceMasterList.GetSourceList builds these from the value maps of source masters.
 */
using ModuBase;

namespace ModuHandlePurc
{
    // 采购计划来源（Purc_PlanSource）
    public class PurcPlanSourceMeta : BaseMeta
    {
        public PurcSourType SourType { get; set; }
        public string ShopNo { get; set; } = "";
        public string SourShop { get; set; } = "";
        public string SourSID { get; set; } = "";
        public string SourNo { get; set; } = "";
        public string SourTime { get; set; } = "";
        public string SourInfo { get; set; } = "";

        public PurcPlanSourceMeta(smap Info)
        {
            SetValue(Info);
        }
    }
}
