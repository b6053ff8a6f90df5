/*
 * Lists BeneCardInfoMeta rows, built from a vmap by the base class.
 */
using ModuBase;

namespace ModuHandleCard
{
    public class BeneCardInfoList : BaseMetaList<BeneCardInfoMeta>
    {
        public BeneCardInfoList(vmap Data) : base(Data)
        {
        }
    }
}
