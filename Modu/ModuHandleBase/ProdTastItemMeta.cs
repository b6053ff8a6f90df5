/*
 * One flavour option, built empty or from a Dict_TastItem row. TastQty starts at 1, and only
 * values above 1 show as a count in GetTastName.
 */
using ModuBase;

namespace ModuHandleBase
{
    // 口味选项：Dict_TastItem；Price 加价，TastQty 份数
    public class ProdTastItemMeta : BaseMeta
    {
        public string PID { get; set; } = "";
        public string Item { get; set; } = "";
        public double Price { get; set; }
        public int TastQty { get; set; } = 1;

        public ProdTastItemMeta()
        {
        }

        public ProdTastItemMeta(smap Info)
        {
            SetValue(Info);
        }
    }
}
