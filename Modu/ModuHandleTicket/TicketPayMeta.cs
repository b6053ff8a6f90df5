/*
 * One ticket applied to a payment, pairing the loaded ticket record with the amounts it covers.
 */
using ModuBase;

namespace ModuHandleTicket
{
    // 一张券的支付：TicketSign 所属会员卡（电子券），PayAmt 抵扣金额，FaceAmt 券面值
    public class TicketPayMeta : BaseMeta
    {
        public TicketInfoMeta TicketInfo;
        public string TicketSID { get; set; } = "";
        public string TicketNo { get; set; } = "";
        public string TicketSign { get; set; } = "";
        public double PayAmt { get; set; }
        public double FaceAmt { get; set; }
    }
}
