/*
 * One item line of a takeaway order, tied to its order by SID.
 */
using ModuBase;

namespace ModuInterTake
{
    // 外卖单商品：Take_OrderDetail
    public class BuyTakeDetailMeta : BaseMeta
    {
        public string SID { get; set; } = "";
        public string ProdName { get; set; } = "";
        public double ItemCnt { get; set; }
    }
}
