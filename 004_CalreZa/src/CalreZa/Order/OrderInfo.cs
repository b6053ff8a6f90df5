/*
 * Adds a source name and two refund properties to the sale master record. RefundTip maps the
 * refund state's integer to text and falls back to the enum name. IsRefund is false only for 无须.
 * OrderEntityList is built empty or from a vmap.
 */
using System;
using ModuBase;
using ModuData;
using ModuHandleCake;
using ModuHandleBase;
using ModuHandleBuy;


namespace CalreZa.Order
{
    class OrderEntityMeta : SaleMasterMeta
    {
        public String SourceName { get; set; }

        public String RefundTip => HandleOpera.GetRefundStateMap().Get(sys._i(RefundState), RefundState.ToString());

        public Boolean IsRefund => !sys.IsIn(RefundState, RefundState.无须, new Enum[] { });
    }

    class OrderEntityList : BaseMetaList<OrderEntityMeta>
    {
        public OrderEntityList()
        {
        }

        public OrderEntityList(vmap Data) : base(Data)
        {
        }
    }
}
