/*
 * A chosen discount plan, its amount on this order, and the plan details.
 */
using ModuBase;

namespace ModuHandleDisc
{
    // 选用的优惠方案与本单的优惠金额
    public class DiscSelectMeta : BaseMeta
    {
        public string PrefNo { get; set; } = "";
        public string PrefName { get; set; } = "";
        public double DiscAmt { get; set; }
        public DiscInfoMeta DiscInfo;
    }
}
