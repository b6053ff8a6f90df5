/*
 * Holds one product line of a purchase order. PurcQty minus ArriveQty is what arrival documents
 * may still bring in, and ArriveQty grows with each confirmed arrival.
 */
using ModuBase;

namespace ModuHandlePurc
{
    // 采购订单明细（Purc_OrderDetail）
    public class PurcOrderDetailMeta : BaseMeta
    {
        public string PID { get; set; } = "";
        public string ProdNo { get; set; } = "";
        public string ProdName { get; set; } = "";
        public double Price { get; set; }
        public double PurcQty { get; set; }
        public double ArriveQty { get; set; }
        public double PurcAmt { get; set; }

        public PurcOrderDetailMeta(smap Info)
        {
            SetValue(Info);
        }
    }
}
