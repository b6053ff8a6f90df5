/*
 * Values stored for TagPlanMeta.ItemType, fixed at 0 and 1.
 */
namespace ModuHandleMarket
{
    public enum TagItemType
    {
        Single = 0,
        Multiple = 1,
    }
}
