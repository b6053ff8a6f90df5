using ModuBase;

namespace ModuHandleBuy
{
    // 购物车商品行：Price 原价，ItemPrice 成交价，ItemSum 行金额
    public class ProdBuyMeta : BaseMeta
    {
        public string ProdNo { get; set; } = "";
        public string ProdName { get; set; } = "";
        public double ItemCnt { get; set; }
        public double Price { get; set; }
        public double ItemPrice { get; set; }
        public double ItemSum { get; set; }
    }
}
