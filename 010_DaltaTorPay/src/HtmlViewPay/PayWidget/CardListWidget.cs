/*
 * Shows the member cards used in the current payment as an HTML list and lets the user remove one.
 * A CardListHandle built over the shared BuyPayMoney supplies the view data. The host, reached
 * through IPayWidgetData, provides the form and the refresh after a delete.
 */
using ModuHandleMoney;
using ModuViewBind;
using ModuViewBox;
using TorteRia;
using ModuBase;
using ModuClientView;
using DalsaRio;
using ModuHandlePay;

namespace DaltaTorPay.Widget
{
    //会员卡清单
    internal class CardListWidget
    {
        private IPayWidgetData m_PayInter;
        private CardListHandle m_Handle;
        //--------------
        public CardListWidget(IPayWidgetData Inter, BuyPayMoney Money)
        {
            this.m_PayInter = Inter;
            this.m_Handle = new CardListHandle(Money);
        }
        //---------------------------
        public ViewBind GetViewBind()
        {
            // The field name CardPayList is how UpViewData later finds this list on the host's
            // form.
            ViewBind tViewBind = new ViewBind("","CardListWidget");
            //----------------
            tViewBind.AddField(new ViewStyle() { FillHeight = true, Margin = 0 },
                new FieldHtmlList("CardPayList", OnCardPayListCreate));
            //--------------
            return tViewBind;
        }
        //-------------------------------
        public void OnCardPayListCreate(string kay, HtmlListData HtmlView)
        {
            HtmlView.Event.AddClick("Delete", OnCardDelete);
            // Events are registered before the data is bound and the template set.
            HtmlView.BindData(m_Handle.GetViewData());
            //----------------
            HtmlView.SetTemplate(this.GetType().Assembly, "Widget.CardPayList");
        }
        //-----------------------------
        public void UpViewData()
        {
            // Rebinds fresh handle data instead of refreshing, so removed or added cards appear.
            HtmlListData tHtmlView = this.m_PayInter.GetViewFrom().GetHtmlList("CardPayList");
            //----------
            tHtmlView.BindData(this.m_Handle.GetViewData());
        }
        //-------------------------------
        private void OnCardDelete(string ID,HtmlEventArgs Event)
        {
            // The clicked row's slot tells the handle which card to delete; the host then redraws,
            // which brings this list up to date as well.
            this.m_Handle.CardDelete(Event.Slot);
            this.m_PayInter.UpViewData();
        }
    }
}
