/*
 * Choices for filtering the product list by CateNo, Pack, HotProd or Search, and for ordering it.
 */
using ModuHandleBase;

namespace CalreZa.Prod
{
    public enum ProdFilterType
    {
        CateNo,
        Pack, 
        HotProd,
        Search, 
    }

    public enum ProdSortType
    {
        Default,
        ProdNo,
        Price,
        PinYin,
        BuyQty
    }
}
