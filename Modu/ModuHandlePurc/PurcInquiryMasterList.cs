/*
 * Turns inquiry master rows into PurcInquiryMasterMeta items, in row order.
 */
using ModuBase;

namespace ModuHandlePurc
{
    public class PurcInquiryMasterList : BaseMetaList<PurcInquiryMasterMeta>
    {
        public PurcInquiryMasterList(vmap Data)
        {
            foreach (smap Row in Data.each()) Add(new PurcInquiryMasterMeta(Row));
        }
    }
}
