/*
 * One stock-take order; GetInvenDepMap uses DepNo to offer only warehouses that have an open
 * count.
 */
using ModuBase;

namespace ModuHandleMove
{
    // 盘点单（Move_InvenInfo）
    public class MoveInvenMeta : BaseMeta
    {
        public string InvenNo { get; set; } = "";
        public string InvenName { get; set; } = "";
        public string DepNo { get; set; } = "";
    }
}
