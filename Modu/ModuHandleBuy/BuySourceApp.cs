/*
 * Source application of an order, with None as zero.
 */
namespace ModuHandleBuy
{
    // 单据来源应用
    public enum BuySourceApp
    {
        None = 0,
        AiFood = 1,
    }
}
