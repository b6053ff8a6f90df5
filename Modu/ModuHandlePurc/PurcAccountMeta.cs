/*
 * Holds the amount still owed to one supplier, as computed by PurcAccountOpera.
 */
using ModuBase;

namespace ModuHandlePurc
{
    // 供应商应付款
    public class PurcAccountMeta : BaseMeta
    {
        public string SuppNo { get; set; } = "";
        public double ArrearSum { get; set; }
    }
}
