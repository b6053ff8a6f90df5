/*
 * ProdUnitMeta.GetOrderUnit looks up these values in each unit's OrderType list.
 */
namespace ModuHandleBase
{
    // 单据类别：决定单据默认显示的单位（Dict_ProdUnit.OrderType）
    public enum ProdUnitOrderType
    {
        Bill = 0,
        In = 1,
        Purc = 2,
        PurcOrder = 3,
    }
}
