/*
 * Holds the tickets used in one payment; GetTicketList copies each entry's TicketInfo into a new
 * list in the same order.
 */
using ModuBase;

namespace ModuHandleTicket
{
    public class TicketPayList : BaseMetaList<TicketPayMeta>
    {
        public TicketInfoList GetTicketList()
        {
            TicketInfoList List = new TicketInfoList();
            foreach (TicketPayMeta Item in each()) List.Add(Item.TicketInfo);
            return List;
        }
    }
}
