/*
 * Takeaway source platforms numbered from 1, labelled by BuyTakeOpera.GetTakeTypeMap.
 */
namespace ModuInterTake
{
    // 外卖平台
    public enum BuyTakeType
    {
        MeiTuan = 1,
        EleMe = 2,
        Mini = 3,
    }
}
