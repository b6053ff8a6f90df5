/*
 * Shows the payment-amount summary as a 90-unit-high HTML field, with focus disabled and a close
 * button that closes the host window. Data comes from MoneyHandle over the shared payment data.
 * UpViewData binds a fresh data object from the handle each time, then redraws the view.
 */
using ModuBase;
using ModuClientView;
using ModuConfig;
using ModuControl;
using ModuData;
using ModuHandleCard;
using ModuHandleMoney;
using DalsaRio;
using ModuViewBind;
using TorteRia;


namespace DaltaTorPay.Widget
{
    // 支付金额窗体
    class MoneyWidget
    {
        private MoneyHandle m_Handle;
        private IPayWidgetData m_PayInter;
        public MoneyWidget(IPayWidgetData Inter, ModuHandleMoney.BuyPayMoney Money)
        {
            m_PayInter = Inter;
            m_Handle = new MoneyHandle(Money);
        }

        public void AddViewBind(ViewBind View)
        {
            View.AddField(new ViewStyle(90) { Margin = 0},
                new FieldHtmlView("MoneyView", OnMoneyViewCreate));
        }
        
        public void OnMoneyViewCreate(string kay, HtmlViewData HtmlView)
        {
            HtmlView.Event.AddClick("Close", OnClose);
            HtmlView.Focus.SetDisableFocus();
            HtmlView.BindData(m_Handle.GetViewData());
            HtmlView.SetTemplate(GetType().Assembly, "Widget.MoneyView");
        }

        public void UpViewData()
        {
            // Requires that the MoneyView field was added and created first, since it is found by
            // name.
            HtmlViewData HtmlView = m_PayInter.GetViewFrom().GetHtmlView("MoneyView");
            HtmlView.BindData(m_Handle.GetViewData());
            HtmlView.RefreshData();
        }

        private void OnClose(string ID, HtmlEventArgs Event)
        {
            // Closing goes through the host interface rather than this view.
            m_PayInter.Close();
        }

    }
}
