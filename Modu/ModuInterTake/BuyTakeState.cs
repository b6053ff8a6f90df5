/*
 * Takeaway order status with explicit codes 0 to 2.
 */
namespace ModuInterTake
{
    // 外卖单状态：待接单、已接单待取货、已完成
    public enum BuyTakeState
    {
        wait = 0,
        buy = 1,
        already = 2,
    }
}
