/*
 * Gives rows of the order list display-only properties on top of PreMasterMeta, each derived from
 * stored fields: delivery state name, the relevant date, a one-character delivery mark, state name
 * and total paid. OrderEntityList builds a list of these rows from vmap data.
 */
using ModuBase;
using ModuHandleBuy;
using ModuHandleDelivery;
using ModuHandleOrder;

namespace CalreZa.Pre
{
    class OrderEntityMeta : PreMasterMeta
    {
        public string SourceName { get; set; }
        public string DeliveryState { get; set; }
        public string DeliveryStateName
        {
            get
            {
                if (sys.IsNullOrEmpty(DeliveryState)) return "";

                return ModuHandleDelivery.DeliveryOpera.GetStateMap()[DeliveryState];
            }
        }
        public string FinDate
        {
            get
            {
                // A finished order shows its actual finish time; any other state shows the
                // customer's requested time.
                if (State == PreStateType.Fin) return FinTime;
                return UserFinTime;
            }
        }
        public string DeliverName
        {
            get
            {
                if (UserDeliver == BuyDeliverType.Fetch) return "提";
                if (UserDeliver == BuyDeliverType.Express) return "送";
                if (UserDeliver == BuyDeliverType.Site) return "递";

                return "";
            }
        }
        public string StateName
        {
            get
            {
                return BuyOpera.GetStateTypeMap().Get(sys._i(State), State.ToString());
            }
        }
        /// <summary>
        /// Total paid is the sum of PrePayAmt and FinPayAmt.
        /// </summary>
        public double Payed { get { return PrePayAmt + FinPayAmt; } }
    }


    class OrderEntityList:BaseMetaList<OrderEntityMeta>
    {
        public OrderEntityList() { }
        public OrderEntityList(vmap Data):base(Data) { }
    }

}
