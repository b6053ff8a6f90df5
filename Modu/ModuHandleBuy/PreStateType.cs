/*
 * Pre-order states; the wait list covers the values 0 to 3.
 */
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
        Fin = 5,
        OK = 5,         // 已提货，退货只退已提货的单
        Finish = 5,
        /// <summary>
        /// Cancelled orders appear in the refund list.
        /// </summary>
        Cancel = 6,
        Repeal = 6,
        Returned = 7,
        Refund = 7,
    }
}
