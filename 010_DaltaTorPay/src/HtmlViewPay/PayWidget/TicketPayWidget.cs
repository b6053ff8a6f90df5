/*
 * Shows the coupons applied to the current payment as an HTML list and lets the user remove one. A
 * TicketPayHandle over the shared BuyPayMoney supplies the rows, a delete click removes the coupon
 * in the clicked slot, and the host then refreshes the screen through IPayWidgetData.
 */
using ModuHandleMoney;
using ModuViewBind;
using ModuViewBox;
using TorteRia;
using ModuBase;
using ModuClientView;
using DalsaRio;
using ModuHandlePay;

namespace DaltaTorPay
{
    //优惠券清单
    internal class TicketPayWidget
    {
        private IPayWidgetData m_PayInter;
        private TicketPayHandle m_Handle;
        //--------------
        public TicketPayWidget(IPayWidgetData Inter, BuyPayMoney Money)
        {
            this.m_PayInter = Inter;
            this.m_Handle = new TicketPayHandle(Money);
        }
        //---------------------------
        public ViewBind GetViewBind()
        {
            // The field name TicketPayList is how UpViewData finds this list on the host's form
            // again.
            ViewBind tViewBind = new ViewBind("", "TicketPayWidget");
            //----------------
            tViewBind.AddField(new ViewStyle() { FillHeight = true, Margin = 0 },
                new FieldHtmlList("TicketPayList", OnTicketPayListCreate));
            //--------------
            return tViewBind;
        }
        //---------------------------
        public void OnTicketPayListCreate(string kay, HtmlListData HtmlList)
        {
            // The click is registered before binding, so delete buttons work once the template is
            // drawn.
            HtmlList.Event.AddClick("Delete", OnTicketDelete);
            HtmlList.BindData(m_Handle.GetViewData());
            HtmlList.SetTemplate(GetType().Assembly, "Widget.TicketPayList");
        }
        //-----------------------------
        public void UpViewData()
        {
            // Rebinds fresh handle data rather than refreshing, so added or removed coupons
            // appear.
            HtmlListData tHtmlView = this.m_PayInter.GetViewFrom().GetHtmlList("TicketPayList");
            //----------
            tHtmlView.BindData(this.m_Handle.GetViewData());
        }
        //-------------------------------
        private void OnTicketDelete(string ID,HtmlEventArgs Event)
        {
            // The slot identifies which coupon to delete; the host refresh then updates totals and
            // this list.
            this.m_Handle.TicketDelete(Event.Slot);
            this.m_PayInter.UpViewData();
        }
    }
}
