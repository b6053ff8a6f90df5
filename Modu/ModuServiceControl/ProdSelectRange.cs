/*
 * Range for product pickers: Prod shows every product, and every other value shows only active
 * ones.
 */
namespace ModuServiceControl
{
    // 商品选择范围：Prod 为全部商品，其余只取在用商品
    public enum ProdSelectRange
    {
        Prod,
        Norml,
        GoodProduct,
        OnlySale,
    }
}
