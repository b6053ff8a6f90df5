/*
 * Holds the shared state and flow for every payment-entry editor. One Init overload starts a new
 * payment from a payment type. The other edits an existing payment, whose type is rebuilt from its
 * value. Each overload sets its fields before calling InitData, so subclass setup can use them.
 * GetViewData fills default captions, then lets UpEntity adjust them for the current mode. Enter
 * and ItemClick receive the user's typed text and button clicks.
 */
using ModuBase;
using ModuConfig;
using ModuData;
using ModuHandleMoney;
using ModuHandlePay;
using TorteRia;


namespace DaltaTorPay.Edit
{
    // 支付输入的基类
    abstract class EditBase
    {
        protected IPayWidgetData m_PayInter;
        protected ModeType m_ModeType;
        protected PayMeta m_PayInfo;
        protected PayTypeMeta m_PayType;
        protected BuyPayMoney m_PayData;

        public void Init(IPayWidgetData Inter, BuyPayMoney Money, PayTypeMeta PayType)
        {
            m_PayInter = Inter;
            m_PayData = Money;
            m_PayType = PayType;
            m_ModeType = ModeType.New;
            
            InitData();
        }

        public void Init(IPayWidgetData Inter, BuyPayMoney Money, PayMeta PayInfo)
        {
            m_PayInter = Inter;
            m_PayData = Money;
            m_PayInfo = PayInfo;
            // In Edit mode the payment type is rebuilt from the stored payment rather than passed
            // in.
            m_PayType = new PayTypeMeta(PayInfo.GetValue());
            m_ModeType = ModeType.Edit;

            InitData();
        }

        protected bool ToastShow(string Err)
        {
            return ModuViewBox.ToastView.Show(m_PayInter.GetBaseView(), Err);
        }

        protected virtual void InitData()
        {

        }

        /// <summary>
        /// Defaults are set first so that an override of UpEntity only needs to change the fields
        /// it cares about.
        /// </summary>
        public EditEntityMeta GetViewData()
        {
            EditEntityMeta Data = new EditEntityMeta();
            Data.PayTip = "";
            Data.PayNo = m_PayType.PayNo;

            Data.PayEnter = "";
            Data.EnterName = "下一步";

            UpEntity(Data);

            return Data;
        }

        protected virtual void UpEntity(EditEntityMeta Data)
        {
            if (m_ModeType == ModeType.New)
            {
                // The remaining amount is order total minus what is already paid. For example, 100
                // − 30 gives 70, which is shown with the next-step caption. A result of zero or
                // less leaves the entry empty and uses the pay caption.
                double PayAmt = m_PayData.Order.GetOrderSum() - m_PayData.Order.GetPaySum();
                Data.PayEnter = (PayAmt > 0 ? BaseExtend.ToStr(PayAmt) : "");
            }
            else
            {
                Data.PayEnter = m_PayInfo.PayAmt.ToString();
            }

            if (Data.PayEnter == "")
            {
                Data.EnterName = "支付";
            }
            else
            {
                Data.EnterName = "下一步";
            }
        }

        public virtual void ItemClick(string ID, string Slot, string Text)
        {

        }

        public abstract bool Enter(string Text);

        protected enum ModeType
        {
            New,
            Edit
        }
    }
}
