/*
 * Sale, value 0, is the kind a line has unless it is built from a pack.
 */
namespace ModuHandleBuy
{
    // 购物车行类别：商品、套餐
    public enum ProdBuyType
    {
        Sale = 0,
        Pack = 1,
    }
}
