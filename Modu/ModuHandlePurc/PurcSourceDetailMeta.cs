/*
 * One product line of a plan source, with price, quantity and amount, filled from a row map
 * through SetValue.
 */
using ModuBase;

namespace ModuHandlePurc
{
    // 计划来源明细
    public class PurcSourceDetailMeta : BaseMeta
    {
        public string ProdNo { get; set; } = "";
        public string ProdName { get; set; } = "";
        public double Price { get; set; }
        public double PurcQty { get; set; }
        public double PurcAmt { get; set; }

        public PurcSourceDetailMeta(smap Info)
        {
            SetValue(Info);
        }
    }
}
