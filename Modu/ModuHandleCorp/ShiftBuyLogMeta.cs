/*
 * One cashier shift record: shop, cashier, start time and state.
 */
using ModuBase;

namespace ModuHandleCorp
{
    // 收银班次：State 0 当班，1 已交接
    public class ShiftBuyLogMeta : BaseMeta
    {
        public string ShiftSID { get; set; } = "";
        public string ShopNo { get; set; } = "";
        public string UserNo { get; set; } = "";
        public string StartTime { get; set; } = "";
        public int State { get; set; }
    }
}
