/*
 * A typed list of discount plans.
 */
using ModuBase;

namespace ModuHandleDisc
{
    public class DiscInfoList : BaseMetaList<DiscInfoMeta>
    {
    }
}
