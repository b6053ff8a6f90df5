/*
 * Range choice that callers pass to PreOrderEdit's constructor.
 */
namespace ModuClientViewChie
{
    // 预订单显示的商品范围
    public enum ChieBlendType
    {
        全部,
    }
}
