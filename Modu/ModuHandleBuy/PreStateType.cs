namespace ModuHandleBuy
{
    // 预订单状态（同一状态的两个叫法同值）
    public enum PreStateType
    {
        Normal = 0,
        Order = 0,
        Wait = 1,
        Make = 2,
        Prepare = 3,
        OK = 4,
        Fin = 5,
        Finish = 5,
        Cancel = 6,
        Repeal = 6,
        Returned = 7,
        Refund = 7,
    }
}
