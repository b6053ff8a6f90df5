namespace ModuHandleMove
{
    // 出入库单据类型（Move_OrderMaster.MoveType 存其整数值）
    public enum MoveManageType
    {
        ToAllot = 0,    // 配送
        AllotOut = 1,   // 调拨出库
        AllotIn = 2,    // 调拨入库
        ReceiveIn = 3,  // 领用入库
        CurrStore = 4,  // 盘点
        BuyIn = 5       // 采购入库
    }
}
