/*
 * Preset ticket types held in static fields, so one instance is shared.
 */
namespace ModuHandleTicket
{
    // 常用券类别：Ticket 为录入券号的实体券
    public static class TicketTypeEnum
    {
        public static readonly TicketTypeMeta Ticket = new TicketTypeMeta() { CodeType = TicketCodeType.Mask };
    }
}
