/*
 * Typed list of plan-source detail lines that adds nothing to its base list.
 */
using ModuBase;

namespace ModuHandlePurc
{
    public class PurcSourceDetailList : BaseMetaList<PurcSourceDetailMeta>
    {
    }
}
