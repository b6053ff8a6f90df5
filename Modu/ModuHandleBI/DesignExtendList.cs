/*
 * Typed list of DesignExtendMeta, one entry per extend column.
 */
using ModuBase;

namespace ModuHandleBI
{
    public class DesignExtendList : BaseMetaList<DesignExtendMeta>
    {
    }
}
