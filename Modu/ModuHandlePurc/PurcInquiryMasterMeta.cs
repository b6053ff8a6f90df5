/*
 * Holds the header of one supplier's quote under a purchase plan; PlanSID links all quotes of one
 * plan.
 */
using ModuBase;

namespace ModuHandlePurc
{
    // 询价单（Purc_InquiryMaster）
    public class PurcInquiryMasterMeta : BaseMeta
    {
        public string SID { get; set; } = "";
        public string PlanSID { get; set; } = "";
        public string PurcNo { get; set; } = "";
        public string ShopNo { get; set; } = "";
        public string SuppNo { get; set; } = "";
        public string ContactName { get; set; } = "";
        public string ContactMobile { get; set; } = "";
        public double Freight { get; set; }
        public double TaxRate { get; set; }
        public string PayInfo { get; set; } = "";
        public string DiscountInfo { get; set; } = "";
        public string RemarkInfo { get; set; } = "";
        public string OptTime { get; set; } = "";

        /// <summary>
        /// This empty form is used when starting a new quote, which then gets its SID and time.
        /// </summary>
        public PurcInquiryMasterMeta()
        {
        }

        /// <summary>
        /// Fills fields from a Purc_InquiryMaster row by name.
        /// </summary>
        public PurcInquiryMasterMeta(smap Info)
        {
            SetValue(Info);
        }
    }
}
