/*
 * Chooses and drives the input editor for the current payment type. NewEdit picks an editor from
 * the pay number, and InitData initialises it from either a pay type or an existing payment.
 * Clicks and Enter are then passed to that editor. The constructor starts with the cash pay type.
 * Interface pay types get no editor, and each method then falls back to a neutral result.
 */
using ModuHandleMoney;
using ModuHandlePay;
using DalsaRio;
using ModuViewBind;
using ModuBase;
using ModuControl;
using ModuData;
using ModuHandleBase;
using ModuHandleBuy;
using ModuHandleDisc;
using DalsaRio.Markup;
using DaltaTorPay.Edit;
using ModuInterPay;

namespace DaltaTorPay {
    //////////////////////////////////////////////////////////////////////////////////////

    // 输入管理类
    //
    //////////////////////////////////////////////////////////////////////////////////////
    class EditHandle {
        //////////////////////////////////////////////////////////////////////////////////////
        private IPayWidgetData m_PayInter;
        private BuyPayMoney m_PayData;
        private EditBase m_EditBase;
        //////////////////////////////////////////////////////////////////////////////////////
        public EditHandle(IPayWidgetData Inter, BuyPayMoney Money) {
            m_PayInter = Inter;
            m_PayData = Money;

            InitData(PayTypeOpera.GetCashPayType());
        }

        private EditBase NewEdit(string PayNo) {
            // Fixed numbers are checked first: "0" cash, "1" card, "2" ticket. Barcode types then
            // get CodeEdit, interface types get null, and anything else is an other payment.
            if (PayNo == "0") return new CashEdit();
            if (PayNo == "1") return new CardEdit();
            if (PayNo == "2") return new TicketEdit();
            if (PayTypeOpera.IsPayCode(PayNo)) return new CodeEdit();
            if (PayTypeOpera.IsPayInter(PayNo)) return null;
            return new OtherEdit();
        }

        public void InitData(PayTypeMeta PayType) {
            m_EditBase = NewEdit(PayType.PayNo);
            if (m_EditBase == null) return;
            m_EditBase.Init(m_PayInter, m_PayData, PayType);
        }

        public void InitData(PayMeta PayInfo) {
            m_EditBase = NewEdit(PayInfo.PayNo);
            if (m_EditBase == null) return;
            m_EditBase.Init(m_PayInter, m_PayData, PayInfo);
        }

        public EditEntityMeta GetViewData() {
            if (m_EditBase == null) {
                // An empty PayNo tells the view that no editor is active.
                return new EditEntityMeta() { PayNo = "" };
            }
            return m_EditBase.GetViewData();
        }

        public bool IsFinish() {
            // Amount still due is order sum minus paid sum. With order 100 and paid 100 it is 0,
            // so payment counts as finished, as does any overpayment.
            double Surplus = m_PayData.Order.GetOrderSum() - m_PayData.Order.GetPaySum();

            if (Surplus <= 0.0) return true;

            return false;
        }
        //-------------

        public void ItemClick(string ID, string Slot, string Text) {
            if (m_EditBase == null) return;
            m_EditBase.ItemClick(ID, Slot, Text);
        }

        public bool Enter(string Text) {
            if (m_EditBase == null) return false;
            return m_EditBase.Enter(Text);
        }
    }

}
