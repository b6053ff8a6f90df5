/*
 * Card list built from Card_Info rows, as returned by the CardOpera finders.
 */
using ModuBase;

namespace ModuHandleCard
{
    public class CardInfoList : BaseMetaList<CardInfoMeta>
    {
        public CardInfoList()
        {
        }

        public CardInfoList(vmap Data) : base(Data)
        {
        }
    }
}
