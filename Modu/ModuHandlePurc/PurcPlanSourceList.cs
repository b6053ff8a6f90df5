/*
 * Typed list of purchase-plan source records that adds nothing to its base list.
 */
using ModuBase;

namespace ModuHandlePurc
{
    public class PurcPlanSourceList : BaseMetaList<PurcPlanSourceMeta>
    {
    }
}
