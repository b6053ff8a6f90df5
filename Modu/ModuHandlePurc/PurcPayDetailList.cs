/*
 * Holds payment write-off lines, built empty for new documents or from stored Purc_PayDetail rows.
 */
using ModuBase;

namespace ModuHandlePurc
{
    public class PurcPayDetailList : BaseMetaList<PurcPayDetailMeta>
    {
        public PurcPayDetailList()
        {
        }

        public PurcPayDetailList(vmap Data)
        {
            foreach (smap Row in Data.each()) Add(new PurcPayDetailMeta(Row));
        }
    }
}
