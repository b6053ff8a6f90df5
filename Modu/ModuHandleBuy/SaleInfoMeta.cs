/*
 * Bundles what a checkout produces, from cart lines and payments to discounts, gifts and the
 * paying member, so it can be saved as a sale.
 */
using ModuBase;
using ModuHandleCard;
using ModuHandleDisc;
using ModuHandleGive;
using ModuHandlePay;

namespace ModuHandleBuy
{
    // 销售结账结果：交给销售单保存（台位由 SetValue(BuySeatMeta) 带入）
    public class SaleInfoMeta : BaseMeta
    {
        public BuySourceType SourceType { get; set; }
        public string SeatNo { get; set; } = "";
        public int MealNum { get; set; }
        public BuyMealType MealType { get; set; }
        public ProdBuyList ProdList;
        public PayList PayList;
        public DiscSelectList DiscList;
        public GiveInfoList GiveList;
        public CardInfoMeta PayUser;

        // 应付：收银窗交来的优惠后金额，没有时为商品合计
        public double GetOrderSum()
        {
            // The line total is used only when OrderSum is null, so an OrderSum of 0 is kept;
            // PayList must be set.
            return PayList.OrderSum ?? ProdList.GetTotalAmt();
        }
    }
}
