/*
 * One customer pre-order awaiting delivery: the shop that finishes it, when, and the ordered and
 * delivered amounts.
 */
using ModuBase;

namespace ModuHandleChie
{
    // 客户预订（等待送货）
    public class ChiePreMasterMeta : BaseMeta
    {
        public string SID { get; set; } = "";
        public string ExchNo { get; set; } = "";
        public string ChieNo { get; set; } = "";
        public string FinShopNo { get; set; } = "";
        public string FinTime { get; set; } = "";
        public double PreSum { get; set; }
        public double DeliSum { get; set; }
    }
}
