/*
 * Holds the delivery details of a purchase order, filled from a Purc_OrderDelivery row by matching
 * field names through SetValue.
 */
using ModuBase;

namespace ModuHandlePurc
{
    // 订单物流（Purc_OrderDelivery）
    public class PurcDeliveryInfoMeta : BaseMeta
    {
        public string DeliveryType { get; set; } = "";
        public string DeliveryCompany { get; set; } = "";
        public string DeliveryNo { get; set; } = "";
        public string ContactName { get; set; } = "";
        public string ContactMobile { get; set; } = "";
        public string Remark { get; set; } = "";

        public PurcDeliveryInfoMeta(smap Info)
        {
            SetValue(Info);
        }
    }
}
