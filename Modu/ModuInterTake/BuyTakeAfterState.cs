/*
 * After-sale progress of a takeaway order: none, refund applied, refund agreed.
 */
namespace ModuInterTake
{
    // 售后状态
    public enum BuyTakeAfterState
    {
        none = 0,
        applyRefund = 1,
        agreeRefund = 2,
    }
}
