/*
 * One payment type's shift figures: Balance is what was collected and TurnAmt is what is turned
 * in. SaveOrder stores every field except DiffAmt.
 */
using ModuBase;

namespace ModuHandleRare
{
    // 班次各支付方式的收款与上缴
    public class RareShiftCashMeta : BaseMeta
    {
        public string PayNo { get; set; } = "";
        public string PayName { get; set; } = "";
        public double Balance { get; set; }
        public double SpareAmt { get; set; }
        public double TurnAmt { get; set; }
        public double DiffAmt { get; set; }
        public string BankNo { get; set; } = "";
    }
}
