namespace ModuHandleTicket
{
    // 券的优惠方式：Ticket_TypeInfo.DiscType；Percent、CashD 为 007，Dis、Amt、Give 为 005 用的名称
    public enum TicketDiscType
    {
        Rate = 0,       // 折扣（TakeDisc 为百分数）
        Money = 1,      // 现金（TakeMoney 元）
        Single = 2,     // 提货
        Percent = Rate,
        CashD = Money,
        Dis = Rate,
        Amt = Money,
        Give = Single
    }
}
