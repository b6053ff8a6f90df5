/*
 * Stored as integers: 0 means eat in and 1 means pack; the default value is Eat.
 */
namespace ModuHandleBuy
{
    // 就餐方式：堂食、打包
    public enum BuyMealType
    {
        Eat = 0,
        Pack = 1,
    }
}
