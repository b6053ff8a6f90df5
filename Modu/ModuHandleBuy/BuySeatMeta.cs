/*
 * Seat and dining details saved with a sale or a held order.
 */
using ModuBase;

namespace ModuHandleBuy
{
    // 台位与就餐：人数、桌号、堂食或打包
    public class BuySeatMeta : BaseMeta
    {
        public int MealNum { get; set; }
        public string SeatNo { get; set; } = "";
        public BuyMealType MealType { get; set; }
    }
}
