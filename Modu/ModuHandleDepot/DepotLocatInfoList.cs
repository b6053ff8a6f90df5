/*
 * A list of storage locations, each row turned into its own record.
 */
using ModuBase;

namespace ModuHandleDepot
{
    public class DepotLocatInfoList : BaseMetaList<DepotLocatInfoMeta>
    {
        public DepotLocatInfoList(vmap Data)
        {
            foreach (smap Row in Data.each()) Add(new DepotLocatInfoMeta(Row));
        }
    }
}
