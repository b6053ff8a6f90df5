/*
 * Typed list of weighing boxes built from Dict_ProdPeel row maps.
 */
using ModuBase;

namespace ModuHandleBase
{
    public class ProdBoxList : BaseMetaList<ProdBoxMeta>
    {
        public ProdBoxList(vmap Data) : base(Data)
        {
        }
    }
}
