/*
 * Order list screen for cash sales at the current shop. InitParam wires the query and refund
 * helpers into the base view's parameters. The base view then calls back to fill the list, show
 * details for a selected SID and add footer buttons. The refund and invoice actions work on the
 * selected SID and check its SourceType first.
 */
using ModuBase;
using ModuConfig;
using ModuControl;
using ModuData;
using ModuHandleBase;
using ModuHandleBuy;
using ModuHandleGive;
using ModuHandlePay;
using NorleZo;
using DaltaTor;
using CalreZa.Refund;
using CalreZa.Sale;
using DaltaTorPay;
using ModuInterBuy;
using ModuInterPay;
using ModuViewBind;
using ModuViewBox;
using TorteRia;

namespace CalreZa.Order
{
    internal class SaleOrderView : OrderHtmlView
    {
        private SyemOpera m_SyemOpera;
        private BuySaleQuery m_SaleQuery;
        private BuySaleRefund m_Refund;
        private BuyExtendOpera m_ExtendOpera;

        private OrderDetailWidget m_DetailWidget;

        /// <summary>
        /// The helpers are built here, before the base view uses Param.Query and Param.Refund.
        /// </summary>
        protected override void InitParam(OrderParam Param)
        {
            m_SyemOpera = new SyemOpera(m_Connect);
            m_Refund = new BuySaleRefund(m_Connect);
            m_SaleQuery = new BuySaleQuery(m_Connect);
            m_ExtendOpera = new BuyExtendOpera(m_Connect);
            m_DetailWidget = new OrderDetailWidget(m_ViewFrom, m_Connect);

            Param.Title = "现购单据";
            Param.ShopNo = Config.ShopNo;
            Param.Query = m_SaleQuery;
            Param.Refund = m_Refund;
            Param.IsHtmlList = true;
            Param.SignUserName = new vstring("SignSID");
        }

        protected override void InitRightView(ViewBind View)
        {
            m_DetailWidget.AddViewBind(View);
        }

        protected override void CreateOrderList(ListViewData ListView)
        {

        }

        protected override void UpOrderList(vmap Data)
        {
            // Source names are filled into the rows of Data under "SourceName" before the rows are
            // bound.
            m_ExtendOpera.ExtendSourceName(Data, "SourceName");
            GetHtmlList().BindData(new OrderEntityList(Data));
        }

        protected override void UpDetailView(string SID, smap Info)
        {
            // Master, products, gifts and payments are fetched separately for the same SID and
            // handed to the detail widget together.
            var master = m_SaleQuery.GetOrderInfo(SID);
            var prodList = m_SaleQuery.GetOrderDetail(SID);
            var giveList = m_SaleQuery.GetGiveList(SID);
            var payList = m_SaleQuery.GetPayList(SID);

            m_DetailWidget.UpDetailView(master, prodList, giveList, payList);
        }

        protected override void CreateFoot(FootViewBind Bind)
        {
            Bind.AddButton("退货", "Refund", OnSaleRefund);
            Bind.AddButton("手动退货", "ManualRefund", OnManualRefund);
        }

        protected override void CreateRight(FootViewBind Bind)
        {
            Bind.AddButton("打印", "Print", OnPrint);
            Bind.AddButton("发票", "Invoice", OnInvoice);
        }

        /// <summary>
        /// 退货验证
        /// </summary>
        /// <param name="SID"></param>
        /// <returns></returns>
        protected override bool VerifRefund(string SID)
        {
            var info = GetOrderInfo(SID);

            // Orders whose SourceType is Take are turned away with a pointer to the takeaway
            // orders screen. The toast result is returned as the result of the check.
            if (info["SourceType"] == sys._i(BuySourceType.Take))
                return ToastView.Show(this, "请到 前台->外卖订单 处理退款！");

            // 写卡验证
            if (m_SyemOpera.GetConfigCheck("CardNoVerif", "SaleRefund"))
            {
                var cardPayList = m_Refund.GetCardPayList(SID);
                foreach (var cardNo in cardPayList.each())
                {
                }
            }

            return true;
        }

        private void OnSaleRefund(string ID, HtmlEventArgs Event)
        {
            // An empty SID means no row is selected, so nothing happens.
            var SID = GetSelectSID();
            if (SID == "") return;

            // The permission check comes first, then the order check. Only when both pass does the
            // refund dialog open, and the list reloads only if the dialog returns true.
            if (!VerifFunRefund()) // 需要验证退货权限
                return;

            if (!VerifRefund(SID)) // 退货验证
                return;

            var view = new SaleRefundView(SID);
            if (!view.ShowDialog(this))
                return;
            UpData();
        }

        private void OnManualRefund(string ID, HtmlEventArgs Event)
        {
            if (!VerifFun("ManualRefund"))
            {
            }
        }

        private void OnInvoice(string ID, HtmlEventArgs Event)
        {
            var SID = GetSelectSID();
            if (SID == "") return;

            var handle = new BuySaleOrder(m_Connect);

            var info = GetOrderInfo(SID);
            // SourceType is parsed as an integer from the order row.
            var SourceType = (BuySourceType)info["SourceType"].ToInt();

            // Take and both app-pay sources are takeaway orders and get no invoice. PreFin orders
            // are refused below with a different message.
            if (SourceType.IsIn(
                BuySourceType.Take,
                BuySourceType.EleMeAppPay,
                BuySourceType.MeiTuanAppPay))
            {
                ToastView.Show(this, "外卖订单，无法开发票！");
                return;
            }

            if (SourceType.IsIn(BuySourceType.PreFin))
            {
                ToastView.Show(this, "该单无法开发票！");
                return;
            }

            // Only a failed print shows Err; a successful print shows nothing here.
            if (!handle.PrintInvoice(SID, out var Err))
            {
                ToastView.Show(this, Err);
            }
        }
    }
}
