/*
 * Order line record that adds price, line total, depot, buy type and Tast to BuyPartMeta's fields.
 */
namespace ModuHandleBuy
{
    // 单据商品行：Buy_SaleDetail、Buy_PreDetail
    public class BuyDetailMeta : BuyPartMeta
    {
        public double ItemPrice { get; set; }
        public double ItemSum { get; set; }
        public string DepNo { get; set; } = "";
        public ProdBuyType BuyType { get; set; }
        public string Tast { get; set; } = "";
    }
}
