/*
 * List of GiveInfoMeta, adding nothing to its BaseMetaList base.
 */
using ModuBase;

namespace ModuHandleGive
{
    public class GiveInfoList : BaseMetaList<GiveInfoMeta>
    {
    }
}
