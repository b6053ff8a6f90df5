/*
 * One payment line. Besides the amounts it carries optional links: card or ticket payment details,
 * platform data in Extend, and a CodeInter view for RunCodePay. These link fields start null.
 * UpPaySurp sets PaySurp.
 */
using ModuBase;
using ModuHandleCard;
using ModuHandleTicket;

namespace ModuHandlePay
{
    // 一笔付款：现金 PayInfo 为实收、PayAmt 为扣除找零后的金额；卡 PayInfo 为卡号；券 PayInfo 为券号
    public class PayMeta : BaseMeta
    {
        public string PayNo { get; set; } = "";
        public string PayName { get; set; } = "";
        public double PayAmt { get; set; }
        public string PayInfo { get; set; } = "";
        public double PayDisc { get; set; }
        public double PaySurp { get; set; }
        public string PayCode { get; set; } = "";
        public PayModeType PayType { get; set; }
        public smap Extend;
        public CardPayMeta CardPay;
        public TicketPayMeta TicketPay;
        public IPayCodeView CodeInter;
    }
}
