/*
 * A plan source document, either a need order or a manual entry. It has the header fields of
 * PurcPlanSourceMeta, plus its own SID and its product lines.
 */
using ModuBase;

namespace ModuHandlePurc
{
    // 计划来源单：要货单或手动录入
    public class PurcSourceMasterMeta : BaseMeta
    {
        public string SID { get; set; } = "";
        public PurcSourType SourType { get; set; }
        public string ShopNo { get; set; } = "";
        public string SourShop { get; set; } = "";
        public string SourSID { get; set; } = "";
        public string SourNo { get; set; } = "";
        public string SourTime { get; set; } = "";
        public string SourInfo { get; set; } = "";
        /// <summary>
        /// Starts empty, so lines can be added without a null check.
        /// </summary>
        public PurcSourceDetailList DetailList { get; set; } = new PurcSourceDetailList();
    }
}
