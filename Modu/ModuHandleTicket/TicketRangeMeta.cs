/*
 * One ticket type and count in a give plan; TicketVirtOrder reads TicketType, so it must be set.
 */
using ModuBase;

namespace ModuHandleTicket
{
    // 赠送方案中的一类券：Give_PlanTicket
    public class TicketRangeMeta : BaseMeta
    {
        public TicketTypeMeta TicketType;
        public string TypeNo { get; set; } = "";
        public string TypeName { get; set; } = "";
        public int Num { get; set; }
    }
}
