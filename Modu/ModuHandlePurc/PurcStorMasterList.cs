/*
 * Builds a typed list of arrival or return masters, one per query row.
 */
using ModuBase;

namespace ModuHandlePurc
{
    public class PurcStorMasterList : BaseMetaList<PurcStorMasterMeta>
    {
        public PurcStorMasterList(vmap Data)
        {
            foreach (smap Row in Data.each()) Add(new PurcStorMasterMeta(Row));
        }
    }
}
