/*
 * Typed list of refund lines, built empty or from a vmap of detail rows.
 */
using ModuBase;

namespace ModuHandleBuy
{
    public class BuyPartList : BaseMetaList<BuyPartMeta>
    {
        public BuyPartList()
        {
        }

        public BuyPartList(vmap Data) : base(Data)
        {
        }
    }
}
