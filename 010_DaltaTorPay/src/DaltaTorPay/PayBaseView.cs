/*
 * Base for payment windows. InitControl creates the form and builds one shared BuyPayMoney through
 * the subclass's NewPayMoney. It then creates and lays out the widgets around that object and
 * applies any member set earlier by SetBuyUser. Widgets call back through the IPayWidgetData
 * members to refresh each other, start or edit a payment, switch cards, save or close. Saving runs
 * VerifPay, then the subclass's PayConfirm under a lock, and hides the view only when confirmation
 * succeeds.
 */
using ModuBase;
using ModuViewBind;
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
using NorleZo;
using DaltaTorPay.Widget;
using ModuViewBox;

namespace DaltaTorPay {
    public abstract class PayBaseView : BaseView, IPayWidgetData {
        protected TouchSimpHtml m_ViewFrom;
        protected BuyPayMoney m_PayData;

        private PayInterHandle m_PayInter;
        private MoneyWidget m_MoneyWidget;
        private PayTypeWidget m_PayTypeWidget;
        private PayInfoWidget m_PayInfoWidget;
        private EditWidget m_EditWidget;
        private DiscWidget m_DiscWidget;
        private CardListWidget m_CardListWidget;
        private CardPayWidget m_CardPayWidget;
        private TicketPayWidget m_TicketPayWidget;
        private GiveWidget m_GiveWidget;

        private BuyUserMeta m_CardUser;
        protected SyemOpera m_SyemOpera;
        /// <summary>
        /// PaySave runs PayConfirm through this lock's Execute, and the return value decides
        /// whether the view closes.
        /// </summary>
        private LockOpera m_PayLock = new LockOpera();

        //////////////////////////////////////////////////////////////////////////////////////
        protected abstract bool PayConfirm();
        protected abstract BuyPayMoney NewPayMoney();


        //////////////////////////////////////////////////////////////////////////////////////
        public override void InitControl() {
            // The form is created before InitBind so widgets built there can reach it through
            // GetViewFrom.
            m_ViewFrom = new TouchSimpHtml(this);
            InitBind();
            InitData();

            SetFromSize(1200, 710);
            AddViewFrom(m_ViewFrom);
        }

        private void InitBind() {
            // Every handler and widget below receives this same BuyPayMoney, which is how a change
            // made in one reaches the others.
            m_PayData = NewPayMoney();

            m_PayInter = new PayInterHandle(this, m_PayData);

            m_MoneyWidget = new MoneyWidget(this, m_PayData);

            m_PayTypeWidget = new PayTypeWidget(this, m_PayData);

            m_PayInfoWidget = new PayInfoWidget(this, m_PayData);

            m_EditWidget = new EditWidget(this, m_PayData);

            m_DiscWidget = new DiscWidget(this, m_PayData);

            m_CardListWidget = new CardListWidget(this, m_PayData);

            m_CardPayWidget = new CardPayWidget(this, m_PayData);

            m_TicketPayWidget = new TicketPayWidget(this, m_PayData);

            m_GiveWidget = new GiveWidget(this, m_PayData);

            m_SyemOpera = new SyemOpera(m_Connect);

            ViewBind VipBind = new ViewBind();
            // The card list, card pay and ticket widgets share one tabbed area. The tab names
            // passed to SelectedTabView elsewhere switch between them.
            VipBind.AddTabbedField(m_CardListWidget.GetViewBind(), m_CardPayWidget.GetViewBind(), m_TicketPayWidget.GetViewBind());

            ViewBind PayBind = new ViewBind();
            PayBind.AddGroupField(new ViewStyle("100%,285") { FillHeight = true, Margin = 0 },
                m_EditWidget.GetViewBind(), VipBind);
            m_DiscWidget.AddViewBind(PayBind);

            ViewBind OrderBind = new ViewBind();
            m_MoneyWidget.AddViewBind(OrderBind);
            // The money widget's binding is added first, then the group of pay types, pay details
            // and the edit, card and discount area.
            OrderBind.AddGroupField(new ViewStyle("180,190,100%") { FillHeight = true, Margin = 0 },
                m_PayTypeWidget.GetViewBind(), m_PayInfoWidget.GetViewBind(), PayBind);

            m_ViewFrom.SetPaneView(OrderBind);

            m_MoneyWidget.UpViewData();
        }

        private void InitData() {
            // A user set by SetBuyUser is applied only if it is a member. The member's card is
            // added and each widget that shows card data is refreshed.
            if (m_CardUser != null) {
                if (m_CardUser.UserType == BuyUserType.Member) {
                    m_PayData.Card.AddCard(m_CardUser.CardInfo, out string Err);

                    m_MoneyWidget.UpViewData();
                    m_PayInfoWidget.UpViewData();
                    m_DiscWidget.UpViewData();
                    m_CardListWidget.UpViewData();
                    m_TicketPayWidget.UpViewData();
                }
            }
        }

        //------------------------------------------------------
        //
        //------------------------------------------------------
        protected void UpCardScore(ProdBuyList ProdList) {
            CardCalcuScore Cc = new CardCalcuScore(m_Connect);

            // Sets the purchase score from the shop number, the current cards, the payments and
            // the bought products.
            Cc.SetBuyScore(Config.ShopNo, m_PayData.Card.GetCardList(), m_PayData.GetPayList(), ProdList);
        }

        protected PayList GetPayList() {
            PayList PayList = m_PayData.GetPayList();

            // Updates the list's surplus against the order total before the list is handed to the
            // subclass.
            PayList.UpPaySurp( m_PayData.Order.GetOrderSum() );

            return PayList;
        }

        //-------------- 支付验证 -----------------
        private bool VerifPay() {
            // Checks run in a fixed order and stop at the first failure. Each failing check
            // returns the result of the toast call that shows its message.
            if (m_PayData.Order.GetPaySum() < 0.0) return ToastView.Show(this, "支付金额错误！");

            // A Change exchange may be paid less than the order total, so the shortfall check
            // applies only to other exchange types.
            if (m_PayData.ExchType != ExchType.Change) {
                if (m_PayData.Order.GetPaySum().IsLessThan(m_PayData.Order.GetOrderSum())) {
                    return ToastView.Show(this, "支付金额不足！");
                }
            }

            if (!m_PayData.Order.VerifPaySurp()) return ToastView.Show(this, "不允许支付额高于应付额！");

            if (m_PayData.Order.IsPaySurplus()) {
                // Overpayment is allowed, but saving stops if the user confirms that they want to
                // re-enter.
                if (MessageView.Confirm("支付额高于应付额！\n   要重新输入吗?！")) return false;
            }

            if (m_PayData.Ticket.IsPaySurplus()) {
                if (MessageView.Confirm("券面值高于券抵扣金额！\n   要重新输入吗?！")) return false;
            }

            // Card, limit, discount and mutually exclusive payment checks come from BuyPayMoney.
            // The last check covers cash change and the required inputs of interface pay types.
            if (!m_PayData.Card.VerifPay(out string Err)) {
                return ToastView.Show(this, Err);
            }

            if (!m_PayData.VerifLimit(out Err)) {
                return ToastView.Show(this, Err);
            }

            if (!m_PayData.VerifDisc(out Err)) {
                return ToastView.Show(this, Err);
            }

            if (!m_PayData.VerifMutexPay(out Err)) {
                return ToastView.Show(this, Err);
            }

            if (!m_PayInter.VerifPay(m_PayData.GetPayList(), out Err)) {
                return ToastView.Show(this, Err);
            }
            return true;
        }

        /// <summary>
        /// Must be called before InitControl, because InitData reads the user only there.
        /// </summary>
        public void SetBuyUser(BuyUserMeta User) {
            m_CardUser = User;
        }
        //------------------- 外部交互接口 ---------------
        TouchSimpHtml IPayWidgetData.GetViewFrom() {
            return m_ViewFrom;
        }

        BaseView IPayWidgetData.GetBaseView() {
            return this;
        }

        void IPayWidgetData.UpViewData() {
            m_MoneyWidget.UpViewData();
            m_PayInfoWidget.UpViewData();
            m_DiscWidget.UpViewData();
            m_CardListWidget.UpViewData();
            m_TicketPayWidget.UpViewData();

            // When no payment row is selected, the card list tab is shown.
            if (m_PayInfoWidget.GetSelectPayNo() == "") {
                m_ViewFrom.GetLayoutBind().SelectedTabView("CardListWidget");
            }
        }
        //---------------------
        void IPayWidgetData.PayNew(PayTypeMeta PayType) {
            m_EditWidget.PayNew(PayType);

            // A ticket payment also refreshes the ticket widget before its tab is shown; all other
            // pay types show the card list tab.
            if (PayType.PayNo == "2") {  // 优惠券支付
                m_TicketPayWidget.UpViewData();
                m_ViewFrom.GetLayoutBind().SelectedTabView("TicketPayWidget");
            }
            else if (PayType.PayNo == "1") { // 会员支付
                m_ViewFrom.GetLayoutBind().SelectedTabView("CardListWidget");
            }
            else {
                m_ViewFrom.GetLayoutBind().SelectedTabView("CardListWidget");
            }
        }

        void IPayWidgetData.PayEdit(PayMeta PayInfo) {
            m_EditWidget.PayEdit(PayInfo);
            // Card pay details are cleared first, so only a card payment leaves them set.
            m_CardPayWidget.SetPayInfo(null);
            m_PayTypeWidget.SetFocused(PayInfo.PayNo);

            if (PayInfo.PayNo == "2") {  // 优惠券支付
                m_TicketPayWidget.UpViewData();
                m_ViewFrom.GetLayoutBind().SelectedTabView("TicketPayWidget");
            }
            else if (PayInfo.PayNo == "1") { // 会员支付
                m_CardPayWidget.SetPayInfo(PayInfo);
                m_CardPayWidget.UpViewData();
                m_ViewFrom.GetLayoutBind().SelectedTabView("CardPayWidget");
            }
            else {
                m_ViewFrom.GetLayoutBind().SelectedTabView("CardListWidget");
            }
        }

        void IPayWidgetData.SwitchCard(PayMeta PayInfo) {
            // The payment row is selected in the details widget as well, so the list and the card
            // tab stay in step.
            m_PayInfoWidget.SetSelect(PayInfo);
            m_CardPayWidget.SetPayInfo(PayInfo);
            m_CardPayWidget.UpViewData();
            m_ViewFrom.GetLayoutBind().SelectedTabView("CardPayWidget");
        }

        void IPayWidgetData.PaySave() {
            if (!VerifPay()) return;

            // The view closes with true only when PayConfirm succeeds under the lock; Close hides
            // it with false.
            if (!m_PayLock.Execute(PayConfirm)) return;

            HideView(true);
        }

        void IPayWidgetData.Close() {
            HideView(false);
        }

        protected bool GetGiveList(out GiveInfoList GiveList) {
            return m_GiveWidget.GetGiveList(out GiveList);
        }

        protected void SetCodePayCall(PayList PayList, ProdBuyList ProdList) {
            m_PayInter.SetCodePayCall(PayList, ProdList);
        }

        //---------------------------
        public double GetCashChange() {
            return m_PayData.Cash.GetCashChange();
        }

    }
}
