/*
 * Columns shared by sale and pre-order master rows; text fields default to empty strings, and
 * numbers and enums default to zero.
 */
using ModuBase;

namespace ModuHandleBuy
{
    // 销售、预订单主表的公共列
    public class BuyMasterMeta : BaseMeta
    {
        public string SID { get; set; } = "";
        public string ShopNo { get; set; } = "";
        public BuySourceType SourceType { get; set; }
        public string SeatNo { get; set; } = "";
        public int MealNum { get; set; }
        public BuyMealType MealType { get; set; }
        public double Consume { get; set; }
        public string OptTime { get; set; } = "";
    }
}
