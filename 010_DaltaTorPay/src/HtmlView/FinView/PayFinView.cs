/*
 * Builds the payment screen for a final settlement of a product list plus a delivery fee, on top
 * of PayBaseView. The constructor keeps a copy of the products and the fee, NewPayMoney turns them
 * into BuyPayMoney data of exchange type Fin, and PayConfirm packs the gift, pay, discount and
 * product data into a PreFinInfoMeta for the caller's delegate. A false result or a BaseException
 * from the delegate is shown as a toast and PayConfirm returns false.
 */
using ModuBase;
using ModuClientView;
using ModuConfig;
using ModuControl;
using ModuHandleBase;
using ModuHandleBuy;
using ModuHandleDisc;
using ModuHandleGive;
using ModuHandleMoney;
using ModuHandlePay;
using DalsaRio;
using ModuData;
using DaltaTorGive;
using ModuViewBox;
using TorteRia;

namespace DaltaTorPay
{
    //----------------------------------------------
    public class PayFinView : PayBaseView
    {
        /// <summary>
        /// Returns true to accept the settlement; on false, Err holds the text that PayConfirm
        /// shows to the user.
        /// </summary>
        public delegate bool DelegateConfirmCall(PreFinInfoMeta FinInfo,out string Err);
        //------------------------------
        private PayFinView.DelegateConfirmCall OnConfirmCall;
        private ProdBuyList m_ProdList;
        private double m_DeliverFee;
        //---------------
        public PayFinView(DelegateConfirmCall Call,ProdBuyList ProdList,double DeliverFee)
        {
            this.OnConfirmCall = Call;
            this.m_ProdList = ProdList.Copy();
            this.m_DeliverFee = DeliverFee;
        }
        //-------------------------------
        protected override BuyPayMoney NewPayMoney()
        {
            BuyPayMoney tPayData = new BuyPayMoney(m_Connect,Config.ShopNo);
            // The delivery fee and ExchType.Fin go into the payment data here, so the order total
            // it computes covers both products and fee.
            tPayData.Init(this.m_ProdList, this.m_DeliverFee,ExchType.Fin);
            return tPayData;
        }
        //-------------------------------
        protected override bool PayConfirm()
        {
            GiveInfoList tGiveList;
            // Stops the confirmation when no gift list can be obtained; GiveList may still be null
            // when there are no gift plans.
            if(!this.GetGiveList(out tGiveList)) return false;
            //-----------------------
            this.UpCardScore(m_ProdList);
            //-----------------------
            PreFinInfoMeta tFinInfo = new PreFinInfoMeta()
            {
                BuyProd = this.m_ProdList,
                PayList = this.GetPayList(),
                DiscList = this.m_PayData.Disc.GetSelectList(),
                GiveList = tGiveList,
            };
            //----------------------
            if (tFinInfo.DiscList != null && tFinInfo.DiscList.size() > 0)
            {
                // IsFinDisc is set when any discount was selected, or, failing that, when the
                // product list has entries in GetFloatList; with neither it keeps its default.
                tFinInfo.IsFinDisc = true;
            }
            else if (this.m_ProdList.GetFloatList().size() > 0)
            {
                tFinInfo.IsFinDisc = true;
            }
            try
            {
                string tErr;
                // The delegate runs the actual settlement, and both of its failure paths below end
                // in a toast and a false result.
                if (!this.OnConfirmCall(tFinInfo, out tErr))
                {
                    ToastView.Show(this, tErr);
                    return false;
                }
            }
            catch (BaseException exc)
            {
                ToastView.Show(this, exc.Message);
                return false;
            }
            return true;
        }
    }
}
