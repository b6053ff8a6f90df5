/*
 * Builds the payment screen for plain amounts with no product list, such as card top-ups and
 * related business. Each constructor stores the delegate, the amounts and the exchange type, and
 * one of them also stores an income card. Optional settings (tag, hidden pay types, code discount
 * limit, card type limit) are stored through setters. NewPayMoney builds the BuyPayMoney data from
 * the order sum and copies the income card and hidden list into it. PayConfirm hands only the pay
 * list and the tag to the delegate.
 */
using ModuBase;
using ModuClientView;
using ModuConfig;
using ModuControl;
using ModuData;
using ModuHandleBase;
using ModuHandleBuy;
using ModuHandleCard;
using ModuHandleDisc;
using ModuHandleGive;
using ModuHandleMoney;
using ModuHandlePay;
using DalsaRio;
using DaltaTorGive;
using ModuViewBox;
using TorteRia;

namespace DaltaTorPay
{
    //充值,充少返多其他业务支付
    public class PayOtherView : PayBaseView
    {
        /// <summary>
        /// Receives the finished pay list and the object given to SetTag; on false, Err is shown to
        /// the user.
        /// </summary>
        public delegate bool DelegateConfirmCall(PayList PayList, object Tag, out string Err);
        //----------------------------
        private ExchType m_ExchType;
        /// <summary>
        /// Equals OrderSum in the two constructors that take one amount; only the four-argument
        /// constructor sets it separately.
        /// </summary>
        private double m_OrderTotalAmt;
        private double m_OrderSum;
        private vstring m_HidePayList;
        private vstring m_LimitCardType;
        /// <summary>
        /// Stays null unless the card constructor is used, and is passed on to the payment data as
        /// IncomeCard.
        /// </summary>
        private ModuHandleCard.CardInfoMeta m_IncomeCard = null;
        private bool m_LimitCodeDisc = false;
        private PayOtherView.DelegateConfirmCall OnConfirm;
        private object m_Tag;
        //----------------------------
        public PayOtherView(DelegateConfirmCall Call, double OrderSum,ExchType ExchType)
        {
            OnConfirm = Call;
            // With a single amount, the total and the payable sum are the same value.
            this.m_OrderTotalAmt= OrderSum;
            this.m_OrderSum = OrderSum;
            this.m_ExchType = ExchType;
        }
        //---------------------
        public PayOtherView(DelegateConfirmCall Call, double TotalAmt,double OrderSum, ExchType ExchType)
        {
            OnConfirm = Call;
            this.m_OrderTotalAmt = TotalAmt;
            this.m_OrderSum = OrderSum;
            this.m_ExchType = ExchType;
        }
        //---------------------
        public PayOtherView(DelegateConfirmCall Call, double OrderSum,ModuHandleCard.CardInfoMeta IncomeCard, ExchType ExchType)
        {
            this.OnConfirm = Call;
            this.m_OrderTotalAmt = OrderSum;
            this.m_OrderSum = OrderSum;
            this.m_IncomeCard = IncomeCard;
            this.m_ExchType = ExchType;
        }
        //------------------------------
        //设置扩展数据
        public void SetTag(object Tag)
        {
            // The tag is not read here; it is only passed back unchanged to the confirm delegate.
            this.m_Tag = Tag;
        }
        //---------------------
        //隐藏支付方式清单
        public void SetHidePay(vstring PayList)
        {
            // NewPayMoney copies this list into the payment data, so it has an effect only if set
            // before the payment data is built.
            this.m_HidePayList = PayList;
        }
        //----------------------------
        //限制扣码是否可用
        public void SetLimitCodeDisc(bool CodeDisc)
        {
            this.m_LimitCodeDisc = CodeDisc;
        }
        //----------------------------
        public void SetLimitCardType(vstring CardType)
        {
            this.m_LimitCardType = CardType;
        }
        //-------------------------------
        protected override BuyPayMoney NewPayMoney()
        {
            BuyPayMoney tPayData = new BuyPayMoney(m_Connect, Config.ShopNo);
            tPayData.Init(this.m_OrderSum, m_ExchType);
            // The income card and hidden pay list are set after Init, once the order sum and
            // exchange type are in place.
            tPayData.IncomeCard = this.m_IncomeCard;
            tPayData.HidePayList = this.m_HidePayList;
            return tPayData;
        }
        //-------------------------------
        protected override bool PayConfirm()
        {
            // No gift, discount or card score steps run here, unlike the product-based screens.
            PayList tPayList = this.GetPayList();
            try
            {
                string tErr;
                if (!this.OnConfirm(tPayList,m_Tag,out tErr))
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
        //---------------------------------
    }
}
