/*
 * Lists GoodsMeta lines on top of BaseMetaList, with no members of its own.
 */
using ModuBase;

namespace ModuHandleBase
{
    public class GoodsList : BaseMetaList<GoodsMeta>
    {
    }
}
