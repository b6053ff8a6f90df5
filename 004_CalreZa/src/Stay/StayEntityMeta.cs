/*
 * Wraps a StayMasterMeta for display, adding product text and an IsPre flag that is true when
 * StayType is Pre.
 */
using ModuBase;
using ModuHandleBuy;

namespace CalreZa.Stay
{
    //订单备注条目
    class StayEntityMeta : StayMasterMeta
    {
        public string ProdText { get; set; }
        public bool IsPre
        {
            get
            {
                return StayType == BuyStayType.Pre;
            }
        }

        public StayEntityMeta() { ; }
        public StayEntityMeta(smap item)
        {
            SetValue(item);
        }
    }

}
