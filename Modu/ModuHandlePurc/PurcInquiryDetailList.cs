/*
 * Turns inquiry detail rows into PurcInquiryDetailMeta items, in row order.
 */
using ModuBase;

namespace ModuHandlePurc
{
    public class PurcInquiryDetailList : BaseMetaList<PurcInquiryDetailMeta>
    {
        public PurcInquiryDetailList(vmap Data)
        {
            foreach (smap Row in Data.each()) Add(new PurcInquiryDetailMeta(Row));
        }
    }
}
