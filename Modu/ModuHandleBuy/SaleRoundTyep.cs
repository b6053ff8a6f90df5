/*
 * Read by ProdBuyList.GetSumAmt; None returns GetTotalAmt unchanged.
 */
namespace ModuHandleBuy
{
    // 整单金额取整：不取整、四舍五入到角、抹去角以下
    public enum SaleRoundTyep
    {
        None = 0,
        Jiao = 1,
        Floor = 2,
    }
}
