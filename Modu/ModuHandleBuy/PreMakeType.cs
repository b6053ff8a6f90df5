/*
 * Making mode saved as MakeType; the last two names share the value 1.
 */
namespace ModuHandleBuy
{
    // 预订制作：门店现货、工厂制作（蛋糕）
    public enum PreMakeType
    {
        Shop = 0,
        Make = 1,
        蛋糕 = 1,
    }
}
