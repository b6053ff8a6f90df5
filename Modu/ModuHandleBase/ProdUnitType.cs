/*
 * Only Base (0) is named; other unit types are cast from numbers in the rows.
 */
namespace ModuHandleBase
{
    // 商品单位：基本单位；包装单位为 1
    public enum ProdUnitType
    {
        Base = 0,
    }
}
