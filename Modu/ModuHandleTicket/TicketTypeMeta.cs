/*
 * Describes a ticket type's discount terms, numbering method, sending method and validity;
 * TicketVirtOrder copies its discount terms and ValidDay into new virtual tickets.
 */
using ModuBase;

namespace ModuHandleTicket
{
    // 券类别：Ticket_TypeInfo；ValidDay 电子券有效天数
    public class TicketTypeMeta : BaseMeta
    {
        public string TypeNo { get; set; } = "";
        public string TypeName { get; set; } = "";
        public TicketDiscType DiscType { get; set; }
        public double TakeMoney { get; set; }
        public double TakeDisc { get; set; }
        public TicketCodeType CodeType { get; set; }
        public TicketSendType SendType { get; set; }
        public int ValidDay { get; set; }
    }
}
