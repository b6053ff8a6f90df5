/*
 * Customer page with a ticket-purchase title over the inherited customer-info list.
 */
using ModuHandleChie;

namespace ModuClientViewChie
{
    // 购券开单
    public class BuyNewTicket : ChiePageView
    {
        public BuyNewTicket(ChieInfoMeta ChieInfo) : base(ChieInfo)
        {
        }

        protected override string GetTitle()
        {
            return "购券开单";
        }
    }
}
