namespace ModuHandleTicket
{
    // 券的编码方式：Ticket_TypeInfo.CodeType
    public enum TicketCodeType
    {
        Code,   // 实体券，赠送时按类别自动取号
        Mask,   // 实体券，赠送时录入券号
        Virt    // 电子券
    }
}
