/*
 * Builds and drives the card-payment panel in an HTML view. Cards, tickets and benefit selection
 * are handled through CardPayHandle over the shared payment data. Click events for deleting cards
 * or tickets and for editing a card's ticket list are passed to the handle. The benefit combo box
 * reads its options from the handle and writes the chosen value back. After a change, the host
 * view is refreshed, and the panel itself is usually refreshed as well.
 */
using ModuBase;
using ModuClientView;
using ModuConfig;
using ModuControl;
using ModuData;
using ModuHandleCard;
using ModuHandlePay;
using ModuHandleTicket;
using DalsaRio;
using NorleZo;
using DaltaTorPay.Edit;
using ModuViewBind;
using ModuViewBox;
using TorteRia;


namespace DaltaTorPay.Widget
{
    // 卡 支付窗体
    class CardPayWidget
    {
        private IPayWidgetData m_PayInter;
        private ModuHandleMoney.BuyPayMoney m_PayData;
        private CardPayHandle m_Handle;

        public CardPayWidget(IPayWidgetData Inter, ModuHandleMoney.BuyPayMoney Money)
        {
            m_PayInter = Inter;
            m_PayData = Money;
            m_Handle = new CardPayHandle(Money);
        }

        public ViewBind GetViewBind()
        {
            ViewBind View = new ViewBind("", "CardPayWidget");
            // The panel is a single full-height field whose creation callback registers events and
            // binds data.
            View.AddField(new ViewStyle() { FillHeight = true, Margin = 0 }, new FieldHtmlView("CardPayView", OnCardPayViewCreate));

            return View;
        }

        public void OnCardPayViewCreate(string kay, HtmlViewData HtmlView)
        {
            HtmlView.Event.AddClick("CardDelete", OnCardDelete);
            HtmlView.Event.AddClick("TicketDelete", OnTicketDelete);
            HtmlView.Event.AddClick("TicketList", OnTicketList);
            
            HtmlView.Widget.SetComboBox("BeneEdit", "", OnBeneData, OnBeneChanged);

            // The bound object comes from the handle. UpViewData refreshes this same binding after
            // m_Handle.UpData instead of binding it again.
            HtmlView.BindData(m_Handle.GetViewData());
            HtmlView.SetTemplate(GetType().Assembly, "Widget.CardPayView");
        }

        /// <summary>
        /// Passes the payment being edited to the handle.
        /// </summary>
        public void SetPayInfo(PayMeta PayInfo)
        {
            m_Handle.SetPayInfo(PayInfo);
        }

        public void UpViewData()
        {
            // Looks up the view created by OnCardPayViewCreate by the same name, so that view must
            // exist before this is called.
            HtmlViewData HtmlView = m_PayInter.GetViewFrom().GetHtmlView("CardPayView");
            m_Handle.UpData();
            
            HtmlView.RefreshData();
        }

        /// <summary>
        /// The slot carries the identifier of the card to remove.
        /// </summary>
        private void OnCardDelete(string ID, HtmlEventArgs Event)
        {
            m_Handle.CardDelete(Event.Slot);
            m_PayInter.UpViewData();
        }

        private void OnTicketDelete(string ID, HtmlEventArgs Event)
        {
            m_Handle.TicketDelete(Event.Slot);
            m_PayInter.UpViewData();
            UpViewData();
        }

        private void OnTicketList(string ID, HtmlEventArgs Event)
        {
            // The slot carries the card number whose tickets are being edited.
            string CardNo = Event.Slot;
            TicketInfoList LastList = m_Handle.GetTicketList(CardNo);

            VirtTicketView View = new VirtTicketView(CardNo, m_PayData.Order.GetProdList());
            // Opens the dialog with the tickets already chosen for this card. Cancelling keeps the
            // earlier list.
            View.SetTicketList(LastList);
            if (!View.ShowDialog(m_PayInter.GetBaseView()))
                return;
            
            m_Handle.SetTicketList(CardNo, View.GetTicketList());
            m_PayInter.UpViewData();
            UpViewData();
        }
        private smap OnBeneData()
        {
            return m_Handle.GetBeneMap();
        }

        private void OnBeneChanged(HtmlEventArgs Event, string Value)
        {
            // Stores the new benefit choice first, so both refreshes show it.
            m_Handle.SetBeneSID(Value);

            UpViewData();
            m_PayInter.UpViewData();
        }

    }
}
