/*
 * Configure and Free share the value 1, so they compare equal.
 */
namespace ModuHandleBase
{
    // 套餐成员：Fixed 固定成员，Configure（Free）顾客在各组的可选商品中自选
    public enum PackRangeType
    {
        Fixed = 0,
        Configure = 1,
        Free = 1,
    }
}
