/*
 * Holds the payment document header. State starts as Save and becomes Confirm when the payment is
 * confirmed, after which VerifConfirm rejects it. An empty SID makes SaveOrder treat the document
 * as new.
 */
using ModuBase;

namespace ModuHandlePurc
{
    // 付款单（Purc_PayMaster）
    public class PurcPayMasterMeta : BaseMeta
    {
        public string SID { get; set; } = "";
        public string ExchNo { get; set; } = "";
        public string ShopNo { get; set; } = "";
        public string SuppNo { get; set; } = "";
        public string BankNo { get; set; } = "";
        public PurcOrderState State { get; set; }
        public double PaySum { get; set; }
        public double MoneySum { get; set; }
        public double FloatAmt { get; set; }
        public string MemoStr { get; set; } = "";
        public string OptTime { get; set; } = "";

        public PurcPayMasterMeta()
        {
        }

        /// <summary>
        /// Fills fields from a Purc_PayMaster row by name.
        /// </summary>
        public PurcPayMasterMeta(smap Info)
        {
            SetValue(Info);
        }
    }
}
