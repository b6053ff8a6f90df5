/*
 * One credit purchase order, with the amounts used to work out what is still owed.
 */
using ModuBase;

namespace ModuHandleChie
{
    // 客户购买单（挂账）
    public class ChieBuyMasterMeta : BaseMeta
    {
        public string SID { get; set; } = "";
        public string ExchNo { get; set; } = "";
        public string ChieNo { get; set; } = "";
        public string OptTime { get; set; } = "";
        public double Consume { get; set; }
        public double RefundSum { get; set; }
        public double PaySum { get; set; }
    }
}
