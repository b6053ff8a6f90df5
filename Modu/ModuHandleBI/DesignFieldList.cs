/*
 * Typed list of output fields; the vmap constructor adds one entry per row.
 */
using ModuBase;

namespace ModuHandleBI
{
    public class DesignFieldList : BaseMetaList<DesignFieldMeta>
    {
        public DesignFieldList()
        {
        }

        public DesignFieldList(vmap Data)
        {
            AddRange(Data);
        }
    }
}
