/*
 * Typed list of loop steps; the vmap constructor adds one entry per row.
 */
using ModuBase;

namespace ModuHandleBI
{
    public class DesignLoopList : BaseMetaList<DesignLoopMeta>
    {
        public DesignLoopList()
        {
        }

        public DesignLoopList(vmap Data)
        {
            AddRange(Data);
        }
    }
}
