/*
 * A typed list of ticket records, returned by ticket queries and builders.
 */
using ModuBase;

namespace ModuHandleTicket
{
    public class TicketInfoList : BaseMetaList<TicketInfoMeta>
    {
    }
}
