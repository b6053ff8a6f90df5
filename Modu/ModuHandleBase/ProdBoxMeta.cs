/*
 * Holds a tare box number and its weight for weighed products.
 */
using ModuBase;

namespace ModuHandleBase
{
    // 称重商品的扣皮箱
    public class ProdBoxMeta : BaseMeta
    {
        public string BoxNo { get; set; } = "";
        public double BoxWeigh { get; set; }
    }
}
