/*
 * Detail line of a move order. Amt is not stored; each read computes Price times Qty, so 2.5 and 4
 * give 10.
 */
using ModuBase;

namespace ModuHandleMove
{
    // 出入库单明细（Move_OrderDetail）
    public class MoveDetailMeta : BaseMeta
    {
        public string ProdNo { get; set; } = "";
        public string ProdName { get; set; } = "";
        public double Qty { get; set; }
        public double Price { get; set; }

        public double Amt
        {
            get { return Price * Qty; }
        }
    }
}
