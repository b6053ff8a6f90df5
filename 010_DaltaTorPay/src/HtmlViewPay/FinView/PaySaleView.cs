/*
 * Builds the payment screen for a formal sale of a product list, on top of PayBaseView. The
 * constructor keeps a copy of the products; NewPayMoney builds BuyPayMoney data with a delivery
 * fee of 0 and exchange type Sale. PayConfirm collects gifts, updates the card score, packs a
 * SaleInfoMeta with the paying user, runs SetCodePayCall on the pay list, and then calls the
 * delegate. Errors and BaseExceptions are shown as toasts.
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
    //正式销售结账
    public class PaySaleView : PayBaseView
    {
        /// <summary>
        /// Returns true when the sale is accepted; on false, Err is shown to the user.
        /// </summary>
        public delegate bool DelegateConfirmCall(SaleInfoMeta SaleInfo,out string Err);
        //------------------------------
        private PaySaleView.DelegateConfirmCall OnConfirmCall;
        private ProdBuyList m_ProdList;
        //---------------
        public PaySaleView(DelegateConfirmCall Call,ProdBuyList ProdList)
        {
            this.OnConfirmCall = Call;
            this.m_ProdList= ProdList.Copy();
        }
        //-------------------------------
        protected override BuyPayMoney NewPayMoney()
        {
            BuyPayMoney tPayData = new BuyPayMoney(m_Connect, Config.ShopNo);
            // A sale carries no delivery fee, so 0 is passed where the settlement screen passes
            // its fee.
            tPayData.Init(this.m_ProdList,0,ExchType.Sale);
            return tPayData;
        }
        //-------------------------------
        protected override bool PayConfirm()
        {
            GiveInfoList tGiveList;
            // A false result here ends the confirmation before the card score or the delegate are
            // touched.
            if (!this.GetGiveList(out tGiveList)) return false;
            //-----------------------
            this.UpCardScore(m_ProdList);
            //-----------------------
            SaleInfoMeta tSaleInfo = new SaleInfoMeta()
            {
                ProdList = this.m_ProdList,
                PayList = this.GetPayList(),
                DiscList = this.m_PayData.Disc.GetSelectList(),
                GiveList = tGiveList,
                PayUser= this.m_PayData.GetUserInfo(),
            };
            //-------------------------
            this.SetCodePayCall(tSaleInfo.PayList, this.m_ProdList);
            // SetCodePayCall has already run with the same pay list and products, so its setup is
            // in place before the delegate settles the sale.
            try
            {
                string tErr;
                if (!this.OnConfirmCall(tSaleInfo,out tErr))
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
