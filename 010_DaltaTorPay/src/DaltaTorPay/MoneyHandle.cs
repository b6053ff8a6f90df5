/*
 * Produces the amount summary for the order from the Order part of the shared BuyPayMoney. It
 * refreshes the same MoneyEntityMeta on every GetViewData call.
 */
using ModuHandleMoney;
using DalsaRio;
using ModuViewBind;
using ModuBase;
using ModuControl;
using ModuData;
using ModuHandleBase;

namespace DaltaTorPay {
    //////////////////////////////////////////////////////////////////////////////////////

    // 支付金额管理类
    //
    //////////////////////////////////////////////////////////////////////////////////////
    class MoneyHandle {
        //////////////////////////////////////////////////////////////////////////////////////
        private BuyPayMoney m_PayData;
        private MoneyEntityMeta m_Entity;
        //////////////////////////////////////////////////////////////////////////////////////
        public MoneyHandle(BuyPayMoney Money) {
            m_PayData = Money;
            m_Entity = new MoneyEntityMeta();
        }

        public MoneyEntityMeta GetViewData() {
            m_Entity.SetValue(m_PayData.Order.GetOrderInfo());

            // Amount still due: an order of 100 with 30 paid gives 70, and overpayment gives a
            // negative value.
            m_Entity.PayMust = m_PayData.Order.GetOrderSum() - m_PayData.Order.GetPaySum();

            if (m_PayData.ExchType == ExchType.Change) {
                // Previous user info is shown only for a Change exchange and cleared otherwise, so
                // data from an earlier call does not remain.
                m_Entity.UserInfo = m_PayData.GetPreInfo();
            }
            else {
                m_Entity.UserInfo = null;
            }
            return m_Entity;
        }
    }
}
