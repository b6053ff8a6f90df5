/*
 * Holds one goods line: number, name, count, price, sum, type, discount exclusion and depot; the
 * text fields start as empty strings.
 */
using ModuBase;

namespace ModuHandleBase
{
    // 物品：支付平台的商品明细，也是赠送的物品
    public class GoodsMeta : BaseMeta
    {
        public string ItemNo { get; set; } = "";
        public string ItemName { get; set; } = "";
        public double ItemCnt { get; set; }
        public double ItemPrice { get; set; }
        public double ItemSum { get; set; }
        public GoodsType ItemType { get; set; }
        public bool NotDisc { get; set; }
        public string DepotNo { get; set; } = "";
    }
}
