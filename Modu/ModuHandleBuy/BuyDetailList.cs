/*
 * Typed list of order line rows, either empty or built from a table.
 */
using ModuBase;

namespace ModuHandleBuy
{
    public class BuyDetailList : BaseMetaList<BuyDetailMeta>
    {
        public BuyDetailList()
        {
        }

        public BuyDetailList(vmap Data) : base(Data)
        {
        }
    }
}
