/*
 * Describes one stock document settled by a payment: SurpluAmt is its unpaid amount when the line
 * was built, and MoneyAmt is what this payment writes off.
 */
using ModuBase;

namespace ModuHandlePurc
{
    // 付款核销明细（Purc_PayDetail）
    public class PurcPayDetailMeta : BaseMeta
    {
        public string StorSID { get; set; } = "";
        public string StorExchNo { get; set; } = "";
        public PurcStorType StorInType { get; set; }
        public double SurpluAmt { get; set; }
        public double MoneyAmt { get; set; }

        public PurcPayDetailMeta()
        {
        }

        public PurcPayDetailMeta(smap Info)
        {
            SetValue(Info);
        }
    }
}
