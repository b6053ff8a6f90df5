/*
 * Screen that lists takeaway orders. It has a header with a date, state buttons, search and a
 * query button, an order list pane, and a detail pane. A state button or the query button reloads
 * the list for the header date and the current mode through TakeOrderHandle. Clicking a row loads
 * that order's details into the right pane. Until a state button is chosen the mode is Order,
 * which queries with no state filter.
 */
using System.Collections.Generic;
using ModuBase;
using ModuDevice;
using ModuData;
using ModuConfig;
using ModuViewBind;
using TorteRia;
using ModuMQ;
using ModuCloud;
using ModuHandleBase;
using ModuHandleCorp;
using ModuHandleOrder;
using ModuInterTake;
using DalsaRio;
using ModuClientView;
using ModuClientControl;
using NorleZo;

namespace CalreZa
{
    class TakeOrderView : BaseView
    {
        private TouchSimpHandle m_ViewFrom = null;

        private Take.TakeOrderHandle m_Handle = null;
        private Take.TakeQueryMode m_QueryMode = Take.TakeQueryMode.Order;

        public override void InitControl()
        {
            m_ViewFrom = new TouchSimpHandle(this);
            InitBind();

            AddViewFrom(m_ViewFrom);
        }

        private void InitBind()
        {
            m_Handle = new Take.TakeOrderHandle(m_Connect);
            
            HeadViewBind Head = new HeadViewBind();
            Head.AddTitle("外卖订单", OnBackClick);
            Head.AddDate("OptTime");
            // The button IDs "Wait", "Buy" and "Refund" are the ones OnStateChange matches.
            Head.AddButtonGroup("Order", SmapBuilder.Builder("Wait", "待接单").Add("Buy", "待取货").Add("Refund", "待退款").Add(), OnStateChange);
            Head.AddSearch();
            Head.AddButtonQuery(OnQueryClick);
            m_ViewFrom.SetHeadView(Head);
            
            ViewBind List = new ViewBind();
            List.AddField(new ViewStyle() { FillHeight = true, Margin = 0 }, new FieldHtmlList("OrderList", OnCreateOrderList));
            m_ViewFrom.SetPaneView(List);

            ViewBind Detail = new ViewBind();
            Detail.AddField(new ViewStyle() { FillHeight = true, Margin = 0 }, new FieldHtmlView("DetailView", OnCreateDetailView));
            m_ViewFrom.SetRightView(Detail);
        }

        private void OnCreateOrderList(string Kay, HtmlListData HtmlList)
        {
            HtmlList.SetCallItemClick(OnOrderItemClick);
        }

        private void OnCreateDetailView(string kay, HtmlViewData HtmlView)
        {
        }

        private void OnOrderItemClick(smap Info)
        {
            // UpDetail reads the selected SID from the list itself rather than from Info.
            UpDetail();
        }

        private void UpData()
        {
            // The header date string is the day start; the handle appends 23:59:59 for the end.
            string OptTime = m_ViewFrom.GetFieldValue("OptTime");
            
            Take.OrderEntityList OrderList = m_Handle.GetyOrderEntity(m_QueryMode, OptTime);
            m_ViewFrom.GetHtmlList("OrderList").BindData(OrderList);
        }

        private void UpDetail()
        {
            m_SelectSID = m_ViewFrom.GetHtmlList("OrderList").GetSelected("SID");
            // With no selection the detail pane keeps its earlier content.
            if (m_SelectSID == "") return;

            Take.OrderEntityMeta Info = m_Handle.GetyOrderInfo(m_SelectSID);
            m_ViewFrom.GetHtmlView("DetailView").BindData(Info);
        }

        private void OnQueryClick(string ID, HtmlEventArgs Event)
        {
            UpData();
        }

        /// <summary>
        /// Written only by UpDetail; it holds the SID of the last selected row.
        /// </summary>
        private string m_SelectSID = "";
        private void OnStateChange(string ID, HtmlEventArgs Event)
        {
            // Any other ID keeps the earlier mode but still reloads the list.
            if (ID == "Wait") m_QueryMode = Take.TakeQueryMode.Wait;
            if (ID == "Buy") m_QueryMode = Take.TakeQueryMode.Buy;
            if (ID == "Refund") m_QueryMode = Take.TakeQueryMode.Refund;
            
            UpData();
        }


        private void OnBackClick(string ID, HtmlEventArgs Event)
        {
            BackMainView();
        }

    }
}
