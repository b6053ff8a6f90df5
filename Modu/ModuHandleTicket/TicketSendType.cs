namespace ModuHandleTicket
{
    // 电子券的发放方式：Ticket_TypeInfo.SendType
    public enum TicketSendType
    {
        BoundServe,     // 绑定宾客
        Phone,          // 指定手机
        To3rd,          // 第三方
        FirstSend,      // 核销即绑
        RecDevice,      // 机台领取
        BindSend        // 核销绑定
    }
}
