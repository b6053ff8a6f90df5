/*
 * Typed list of takeaway orders built directly from query rows.
 */
using ModuBase;

namespace ModuInterTake
{
    public class BuyTakeMasterList : BaseMetaList<BuyTakeMasterMeta>
    {
        public BuyTakeMasterList(vmap Data) : base(Data)
        {
        }
    }
}
