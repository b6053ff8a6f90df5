/*
 * Typed list of suppliers. The vmap constructor adds one supplier per query row.
 */
using ModuBase;

namespace ModuHandlePurc
{
    public class PurcSuppList : BaseMetaList<PurcSuppMeta>
    {
        public PurcSuppList()
        {
        }

        public PurcSuppList(vmap Data)
        {
            foreach (smap Row in Data.each()) Add(new PurcSuppMeta(Row));
        }
    }
}
