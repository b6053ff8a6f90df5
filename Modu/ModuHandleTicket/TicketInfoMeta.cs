/*
 * Holds one ticket row together with its type's discount terms, as TicketOpera.Query fills it.
 */
using ModuBase;

namespace ModuHandleTicket
{
    // 券：Ticket_Info 连同类别；State 0 未发放 1 可用 2 已使用；CardNo 电子券所属卡；TicketSID 加入支付时的编号
    public class TicketInfoMeta : BaseMeta
    {
        public string TicketNo { get; set; } = "";
        public string TicketType { get; set; } = "";
        public string TicketName { get; set; } = "";
        public TicketDiscType DiscType { get; set; }
        public double TakeDisc { get; set; }
        public double TakeMoney { get; set; }
        public double LeastAmt { get; set; }
        /// <summary>
        /// Comma-separated shop numbers where the ticket may be used; an empty value lets any shop
        /// accept it.
        /// </summary>
        public string PayShop { get; set; } = "";
        /// <summary>
        /// Date text whose first ten characters are compared with today's date; an empty value
        /// means no expiry check.
        /// </summary>
        public string ValidTime { get; set; } = "";
        public int State { get; set; }
        public string CardNo { get; set; } = "";
        public string Mobile { get; set; } = "";
        public string TicketSID { get; set; } = "";
        public TicketTypeMeta Type;     //类别（查询时带上）
    }
}
