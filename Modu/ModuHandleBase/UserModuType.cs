/*
 * Operator types; names that share a value compare equal, so Buy == Retail.
 */
namespace ModuHandleBase
{
    // 操作员类型：Buy/ShopUser/Retail 为门店收银，Handle/FactUser 为工厂
    public enum UserModuType
    {
        Buy = 0,
        ShopUser = 0,
        Retail = 0,
        Handle = 1,
        FactUser = 1
    }
}
