/*
 * Typed list of purchase plan lines.
 */
using ModuBase;

namespace ModuHandlePurc
{
    public class PurcPlanDetailList : BaseMetaList<PurcPlanDetailMeta>
    {
    }
}
