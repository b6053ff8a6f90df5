/*
 * List of top-up plans built from query rows, as returned by CardIncomeOpera.
 */
using ModuBase;

namespace ModuHandleCard
{
    public class CardIncomeList : BaseMetaList<CardIncomeMeta>
    {
        public CardIncomeList(vmap Data) : base(Data)
        {
        }
    }
}
