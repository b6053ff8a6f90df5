/*
 * Kind of held order, saved as StayType by BuyStayOrder.
 */
namespace ModuHandleBuy
{
    // 挂单类别：销售、预订
    public enum BuyStayType
    {
        Sale = 0,
        Pre = 1,
    }
}
