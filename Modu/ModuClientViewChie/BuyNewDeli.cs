/*
 * Customer page with a delivery title over the inherited customer-info list.
 */
using ModuHandleChie;

namespace ModuClientViewChie
{
    // 配送开单
    public class BuyNewDeli : ChiePageView
    {
        public BuyNewDeli(ChieInfoMeta ChieInfo) : base(ChieInfo)
        {
        }

        protected override string GetTitle()
        {
            return "配送开单";
        }
    }
}
