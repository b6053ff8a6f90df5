/*
 * Customer page that shows only its own title over the inherited customer-info list.
 */
using ModuHandleChie;

namespace ModuClientViewChie
{
    // 购卡开单
    public class BuyNewCard : ChiePageView
    {
        public BuyNewCard(ChieInfoMeta ChieInfo) : base(ChieInfo)
        {
        }

        protected override string GetTitle()
        {
            return "购卡开单";
        }
    }
}
