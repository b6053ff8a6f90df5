/*
 * A typed list of delivery plans built from query rows.
 */
using ModuBase;

namespace ModuHandleDelivery
{
    public class DeliveryPlanList : BaseMetaList<DeliveryPlanMeta>
    {
        public DeliveryPlanList(vmap Data) : base(Data)
        {
        }
    }
}
