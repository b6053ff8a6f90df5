/*
 * Header of a shift handover, written as-is to Rare_ShiftMaster. HandTime is a formatted local
 * time string.
 */
using ModuBase;

namespace ModuHandleRare
{
    // 班次交接单
    public class RareShiftMasterMeta : BaseMeta
    {
        public string ShiftSID { get; set; } = "";
        public string ShopNo { get; set; } = "";
        public string UserNo { get; set; } = "";
        public string HandTime { get; set; } = "";
    }
}
