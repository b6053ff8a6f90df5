using ModuBase;
using TorteRia;
using System;

namespace DalsaRio.Weigh
{
    /// <summary>
    /// 称重实体类
    /// </summary>
    class WeighEntityMeta : BaseMeta
    {
        /// <summary>
        /// 重量
        /// </summary>
        public double Weigh { get; set; }
        /// <summary>
        /// 金额
        /// </summary>
        public double Amt { get { return Math.Round(Price * Weigh, 2); } }
        /// <summary>
        /// 单价
        /// </summary>
        public double Price { get; set; }
    }
}
