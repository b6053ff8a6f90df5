/*
 * Typed list of DesignQueryMeta items; DesignSourceMeta.QueryList is one of these.
 */
using ModuBase;

namespace ModuHandleBI
{
    public class DesignQueryList : BaseMetaList<DesignQueryMeta>
    {
    }
}
