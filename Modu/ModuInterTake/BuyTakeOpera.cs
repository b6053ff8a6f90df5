/*
 * Supplies display labels for takeaway platforms and after-sale kinds, keyed by sys._i of each
 * enum value.
 */
using ModuBase;

namespace ModuInterTake
{
    public static class BuyTakeOpera
    {
        public static smap GetTakeTypeMap()
        {
            return new smap(sys._i(BuyTakeType.MeiTuan), "美团外卖", sys._i(BuyTakeType.EleMe), "饿了么", sys._i(BuyTakeType.Mini), "小程序");
        }

        public static smap GetAfterTypeMap()
        {
            // The none kind maps to an empty label, so an order without after-sale shows blank.
            return new smap(sys._i(BuyTakeAfterType.none), "", sys._i(BuyTakeAfterType.refund), "全额退款", sys._i(BuyTakeAfterType.part), "部分退款");
        }
    }
}
