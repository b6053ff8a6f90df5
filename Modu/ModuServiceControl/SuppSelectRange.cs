/*
 * Range for supplier pickers: Purc limits the list to enabled suppliers that allow manual orders.
 */
namespace ModuServiceControl
{
    // 供应商选择范围：Purc 为在用且允许手动开单的
    public enum SuppSelectRange
    {
        All,
        Purc,
    }
}
