/*
 * Result list of KpiQuery.QueryActual, one row per plan, shop and period.
 */
using ModuBase;

namespace ModuHandleAnaly
{
    public class KpiActualList : BaseMetaList<KpiActualMeta>
    {
    }
}
