/*
 * Typed list of supplier-product rows, one per query row.
 */
using ModuBase;

namespace ModuHandlePurc
{
    public class PurcSuppProdList : BaseMetaList<PurcSuppProdMeta>
    {
        public PurcSuppProdList(vmap Data)
        {
            foreach (smap Row in Data.each()) Add(new PurcSuppProdMeta(Row));
        }
    }
}
