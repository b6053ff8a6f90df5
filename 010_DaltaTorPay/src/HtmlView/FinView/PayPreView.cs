/*
 * Builds the payment screen for a pre-order, on top of PayBaseView. The constructor keeps the
 * pre-order user data and a copy of the products, and NewPayMoney feeds both into BuyPayMoney.
 * PayConfirm first runs VerifPay to check how much of the order is paid under the shop's
 * PrePaymentLimit setting. It then collects gifts, updates the card score and passes a PreInfoMeta
 * to the caller's delegate, showing any error as a toast.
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
    public class PayPreView : PayBaseView
    {
        /// <summary>
        /// Returns true when the pre-order is accepted; on false, Err is shown to the user.
        /// </summary>
        public delegate bool DelegateConfirmCall(PreInfoMeta PreInfo, out string Err);
        //------------------------
        private PayPreView.DelegateConfirmCall OnConfirmCall;
        private ProdBuyList m_ProdList;
        private PreUserMeta m_PreUserInfo;
        //---------------
        public PayPreView(DelegateConfirmCall Call, PreUserMeta UserInfo, ProdBuyList ProdList)
        {
            this.OnConfirmCall = Call;
            this.m_PreUserInfo = UserInfo;
            this.m_ProdList = ProdList.Copy();
        }
        //-------------------------------
        protected override BuyPayMoney NewPayMoney()
        {
            BuyPayMoney tPayData = new BuyPayMoney(m_Connect, Config.ShopNo);
            tPayData.Init(this.m_ProdList, this.m_PreUserInfo);
            return tPayData;
        }
        //-------------------------------
        private bool VerifPay()
        {
            // tValue is the unpaid remainder: an order sum of 100 with 30 paid gives 70, and a
            // value of 0 or less skips every check.
            double tValue = this.m_PayData.Order.GetOrderSum() - this.m_PayData.Order.GetPaySum();
            if(tValue>0)
            {
                // Only setting values 1 and 2 restrict anything; any other value falls through to
                // the confirm prompt.
                int tLimit = m_SyemOpera.GetShopConfigInt(Config.ShopNo,"PrePaymentLimit");
                if(tLimit==1 && this.m_PayData.Order.GetPaySum()==0)
                {
                    // Setting 1 blocks the pre-order only when nothing at all was paid; a partial
                    // payment such as 30 of 100 goes on to the prompt below.
                    return ToastView.Show(this,"后台限制,预订金额必须大于0！");
                }
                else if(tLimit==2)
                {
                    // Setting 2 blocks any shortfall, so only a fully paid pre-order passes. The
                    // return value is whatever ToastView.Show returns.
                    return ToastView.Show(this,"后台限制,预订必须付全款！");
                }
                else
                {
                    // The prompt shows the remainder still due at pickup; answering yes returns
                    // false so the cashier can enter more payment, while answering no accepts the
                    // partial payment.
                    if (MessageView.Confirm("预订金额不足,提货还需支付 " + tValue.ToStr() + "元 \n   要重新输入吗 ?\n"))
                        return false;
                }
            }
            return true;
        }
        //-------------------------------
        protected override bool PayConfirm()
        {
            // VerifPay runs before the gift dialog, so a blocked or re-entered payment never opens
            // that dialog.
            if (!VerifPay()) return false;
            //---------------
            GiveInfoList tGiveList;
            if (!this.GetGiveList(out tGiveList)) return false;
            //-----------------------
            this.UpCardScore(m_ProdList);
            //-----------------------
            PreInfoMeta tPreInfo = new PreInfoMeta()
            {
                ProdList = this.m_ProdList,
                PayList = this.GetPayList(),
                DiscList = this.m_PayData.Disc.GetSelectList(),
                GiveList = tGiveList,
                UserInfo = this.m_PreUserInfo,
                PayUser = this.m_PayData.GetUserInfo()
            };
            //-----------------------
            try
            {
                string tErr;
                if (!this.OnConfirmCall(tPreInfo, out tErr))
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
