/*
 * Lists GiveDetailMeta gift lines, built from a vmap by the base class.
 */
using ModuBase;

namespace ModuHandleGive
{
    public class GiveDetailList : BaseMetaList<GiveDetailMeta>
    {
        public GiveDetailList(vmap Data) : base(Data)
        {
        }
    }
}
