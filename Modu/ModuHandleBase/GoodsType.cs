/*
 * Lists the categories a GoodsMeta line takes through ItemType.
 */
namespace ModuHandleBase
{
    // 物品类别
    public enum GoodsType
    {
        Prod,
        Ticket,
        Income,
        Score,
        Bene,
        Draw,
        Other
    }
}
