using ModuBase;

namespace ModuHandleDisc
{
    // 优惠方案：Disc_PrefInfo；DiscType 0 折扣（DiscValue 为百分数）1 满减（满 LeastAmt 减 DiscValue 元）；PayType 限用的付款方式（逗号分隔，空为不限）
    public class DiscInfoMeta : BaseMeta
    {
        public string PrefNo { get; set; } = "";
        public string PrefName { get; set; } = "";
        public int DiscType { get; set; }
        public double DiscValue { get; set; }
        public double LeastAmt { get; set; }
        public string PayType { get; set; } = "";
    }
}
