/*
 * Header of an arrival or return document. InType says which kind it is, and both kinds share one
 * table.
 */
using ModuBase;

namespace ModuHandlePurc
{
    // 到货、退货单（Purc_StorMaster，InType 区分）
    public class PurcStorMasterMeta : BaseMeta
    {
        public string SID { get; set; } = "";
        public string ExchNo { get; set; } = "";
        public PurcStorType InType { get; set; }
        public string ShopNo { get; set; } = "";
        public string DepNo { get; set; } = "";
        public string SuppNo { get; set; } = "";
        public string PlanSID { get; set; } = "";
        /// <summary>
        /// Empty when the document is not linked to a purchase order. PurcReturnOrder.ConfirmOrder
        /// then skips the order's ReturnSum update.
        /// </summary>
        public string OrderSID { get; set; } = "";
        /// <summary>
        /// Document amount. SaveStor recomputes it as the sum of the lines' Amt.
        /// </summary>
        public double Consume { get; set; }
        public double PaySum { get; set; }
        /// <summary>
        /// Once this is PurcOrderState.Confirm, VerifState blocks any further save or confirm.
        /// </summary>
        public PurcOrderState State { get; set; }
        public string OptNote { get; set; } = "";
        public string OptTime { get; set; } = "";

        public PurcStorMasterMeta()
        {
        }

        public PurcStorMasterMeta(smap Info)
        {
            SetValue(Info);
        }
    }
}
