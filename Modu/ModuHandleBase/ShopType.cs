/*
 * Lists the sets of shops a selection can cover.
 */
namespace ModuHandleBase
{
    // 门店范围：门店、门店与仓库、当前、采购
    public enum ShopType
    {
        Store,
        StoreDepot,
        Curr,
        Purc,
    }
}
