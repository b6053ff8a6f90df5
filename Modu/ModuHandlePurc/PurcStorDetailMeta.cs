/*
 * One detail line of an arrival or return document, filled from a row map through SetValue. Lines
 * are read back in PID order.
 */
using ModuBase;

namespace ModuHandlePurc
{
    // 到货、退货明细（Purc_StorDetail）；VenderInfo 为厂家批次资料（Purc_StorVender）
    public class PurcStorDetailMeta : BaseMeta
    {
        public string PID { get; set; } = "";
        public string ProdNo { get; set; } = "";
        public string ProdName { get; set; } = "";
        public double Price { get; set; }
        public double Qty { get; set; }
        public double Amt { get; set; }
        public string TrackSID { get; set; } = "";
        public string Note { get; set; } = "";
        /// <summary>
        /// Null by default. SaveStor does not write it, because only the columns listed there are
        /// saved with the lines.
        /// </summary>
        public PurcStorVenderMeta VenderInfo { get; set; }

        public PurcStorDetailMeta()
        {
        }

        public PurcStorDetailMeta(smap Info)
        {
            SetValue(Info);
        }
    }
}
