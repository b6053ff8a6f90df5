/*
 * Holds one supplier's quote for one product. ProdName and ProdUnit come from product data and are
 * not written back when the quote is saved.
 */
using ModuBase;

namespace ModuHandlePurc
{
    // 询价明细（Purc_InquiryDetail）
    public class PurcInquiryDetailMeta : BaseMeta
    {
        public string ProdNo { get; set; } = "";
        public string ProdName { get; set; } = "";
        public string ProdUnit { get; set; } = "";
        public double Price { get; set; }
        public double PurcQty { get; set; }
        public double NewPrice { get; set; }
        public double MinNum { get; set; }

        public PurcInquiryDetailMeta(smap Info)
        {
            SetValue(Info);
        }
    }
}
