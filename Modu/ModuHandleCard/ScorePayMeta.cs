using ModuBase;

namespace ModuHandleCard
{
    // 积分抵现档位：每 Score 分抵 PayAmt 元，CumulNum 倍
    public class ScorePayMeta : BaseMeta
    {
        public double Score { get; set; }
        public double CumulNum { get; set; }
        public double PayAmt { get; set; }
    }
}
