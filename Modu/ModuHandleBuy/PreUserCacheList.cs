/*
 * Typed list of recent pre-order customers, built from query rows.
 */
using ModuBase;

namespace ModuHandleBuy
{
    public class PreUserCacheList : BaseMetaList<PreUserCacheMeta>
    {
        public PreUserCacheList(vmap Data) : base(Data)
        {
        }
    }
}
