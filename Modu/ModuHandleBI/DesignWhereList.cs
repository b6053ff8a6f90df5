/*
 * Typed list that holds DesignWhereMeta query conditions and adds no members of its own.
 */
using ModuBase;

namespace ModuHandleBI
{
    public class DesignWhereList : BaseMetaList<DesignWhereMeta>
    {
    }
}
