/*
 * One line of a cost fill record: the item number and name, and the value entered for it.
 */
using ModuBase;

namespace ModuHandleAnaly
{
    // 费用填报明细 Cost_FillDetail
    public class CostFillDetailMeta : BaseMeta
    {
        public string SubNo { get; set; } = "";
        public string SubName { get; set; } = "";
        public double SubValue { get; set; }
    }
}
