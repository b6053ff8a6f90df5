/*
 * Wraps each row of the given result in a requisition master, in row order.
 */
using ModuBase;

namespace ModuHandleNeed
{
    public class NeedShopMasterList : BaseMetaList<NeedShopMasterMeta>
    {
        public NeedShopMasterList(vmap Data)
        {
            foreach (smap Row in Data.each()) Add(new NeedShopMasterMeta(Row));
        }
    }
}
