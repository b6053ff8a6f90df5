/*
 * Typed list of arrival or return detail lines. The vmap constructor adds one line per query row.
 */
using ModuBase;

namespace ModuHandlePurc
{
    public class PurcStorDetailList : BaseMetaList<PurcStorDetailMeta>
    {
        public PurcStorDetailList()
        {
        }

        public PurcStorDetailList(vmap Data)
        {
            foreach (smap Row in Data.each()) Add(new PurcStorDetailMeta(Row));
        }
    }
}
