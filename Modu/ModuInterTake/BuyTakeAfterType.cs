/*
 * After-sale kind of a takeaway order; GetAfterTypeMap supplies its labels.
 */
namespace ModuInterTake
{
    // 售后类别
    public enum BuyTakeAfterType
    {
        none = 0,
        refund = 1,
        part = 2,
    }
}
