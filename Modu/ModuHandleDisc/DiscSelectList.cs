/*
 * A typed list of selected discount plans.
 */
using ModuBase;

namespace ModuHandleDisc
{
    public class DiscSelectList : BaseMetaList<DiscSelectMeta>
    {
    }
}
