/*
 * Holds one third-party voucher or card entry as plain properties; amounts are doubles, strings
 * start empty, and Extend stays null until assigned.
 */
using ModuBase;

namespace ModuHandleMoney
{
    // 第三方券、卡的录入结果：WaitAmt 待付金额，PayDisc 平台优惠，Extend 平台数据
    public class PayOtherMeta : BaseMeta
    {
        public string PayNo { get; set; } = "";
        public double WaitAmt { get; set; }
        public string QuickCode { get; set; } = "";
        public double PayAmt { get; set; }
        public string PayInfo { get; set; } = "";
        public double PayDisc { get; set; }
        public smap Extend;
    }
}
