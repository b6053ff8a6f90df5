/*
 * Typed list of package members, either empty or built from Dict_ProdPackItem row maps.
 */
using ModuBase;

namespace ModuHandleBase
{
    public class PackProdList : BaseMetaList<PackProdMeta>
    {
        public PackProdList()
        {
        }

        public PackProdList(vmap Data) : base(Data)
        {
        }
    }
}
