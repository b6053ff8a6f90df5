/*
 * List of GivePlanMeta as returned by GiveCalcu.GetGivePlan, adding no members.
 */
using ModuBase;

namespace ModuHandleGive
{
    public class GivePlanList : BaseMetaList<GivePlanMeta>
    {
    }
}
