/*
 * Master row of a move order, with string properties plus the type enum. GetNewMaster fills it
 * from the parameter map and then sets the identity and time fields itself. SaveOrder inserts its
 * GetValue() into Move_OrderMaster. QueryAssignList reads RelateSID on transfer-ins to hide
 * dispatches that were already received.
 */
using ModuBase;

namespace ModuHandleMove
{
    // 出入库单主表（Move_OrderMaster）
    public class MoveMasterMeta : BaseMeta
    {
        public string SID { get; set; } = "";
        public string MoveNo { get; set; } = "";
        public MoveManageType MoveType { get; set; }
        public string HandType { get; set; } = "";
        public string ShopNo { get; set; } = "";
        public string OutShopNo { get; set; } = "";
        public string OutDepNo { get; set; } = "";
        public string InShopNo { get; set; } = "";
        public string InDepNo { get; set; } = "";
        public string SuppNo { get; set; } = "";
        public string InvenNo { get; set; } = "";
        public string ProdTempNo { get; set; } = "";
        public string RelateSID { get; set; } = "";
        public string RelateNo { get; set; } = "";
        public string OptTime { get; set; } = "";
    }
}
