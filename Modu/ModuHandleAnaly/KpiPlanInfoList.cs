/*
 * Typed list of KPI plans, read by KpiOpera and walked by KpiQuery.
 */
using ModuBase;

namespace ModuHandleAnaly
{
    public class KpiPlanInfoList : BaseMetaList<KpiPlanInfoMeta>
    {
    }
}
