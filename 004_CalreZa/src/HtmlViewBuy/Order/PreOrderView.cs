/*
 * Runs the pre-order pickup screen. The header picks a status filter, date span and search keys,
 * the middle pane lists matching orders from Pre.PreOrderHandle, and the right pane shows the
 * selected order's detail, gifts and payments. Every action reads m_SelectSID, which only UpDetail
 * sets from the list selection, and returns at once while it is empty. Pickup, cancel, refund and
 * edit each validate the order through the handle, show the reason in a toast on failure, open a
 * dialog and refresh the list only when the dialog is not cancelled.
 */
using ModuBase;
using ModuData;
using ModuDevice;
using ModuControl;
using ModuConfig;
using ModuClientControl;
using TorteRia;
using ModuViewBind;
using ModuHandleBase;
using ModuHandleDevice;
using ModuHandleBuy;
using ModuHandlePay;
using ModuHandleOrder;
using ModuViewBox;
using ModuHandleCard;
using ModuHandleGive;
using ModuHandleCorp;
using ModuHandleDisc;
using ModuHandleDelivery;
using ModuClientView;
using NorleZo;
using CalreZa.Order;

namespace CalreZa
{
    class PreOrderView : BaseView
    {
        //交互界面
        TouchSimpHandle m_ViewFrom;
        //数据处理
        ShopOpera m_ShopOpera;
        SyemOpera m_SyemOpera;
        BuyPreQuery m_PreQuery;

        //处理类型
        Pre.PreOrderHandle.QueryMode m_QueryMode = Pre.PreOrderHandle.QueryMode.Wait;
        Pre.PreOrderHandle m_Handle;
        OrderDetailWidget m_DetailWidget;
        /// <summary>
        /// SID of the selected order, or empty when none is selected; it is written only by
        /// UpDetail.
        /// </summary>
        string m_SelectSID;

        //控件初始化
        public override void InitControl()
        {
            m_ViewFrom = new TouchSimpHandle(this);

            InitBind();
            AddViewFrom(m_ViewFrom);
        }
        //数据初始化
        private void InitBind()
        {
            m_ShopOpera = new ShopOpera(m_Connect);
            m_SyemOpera = new SyemOpera(m_Connect);
            m_PreQuery = new BuyPreQuery(m_Connect);

            m_DetailWidget = new OrderDetailWidget(m_ViewFrom, m_Connect);
            m_Handle = new Pre.PreOrderHandle(m_Connect);

            HeadViewBind Head = new HeadViewBind();
            Head.AddTitle("预定提货", OnBackClick);
            // The button IDs OrderWait, OrderSucce and OrderRefund are the strings that
            // OnQueryRadio compares to choose the query mode.
            Head.AddButtonGroup("Order", new smap("OrderWait", "待提货", "OrderSucce", "已提货", "OrderRefund", "已退款", "", "", ""), OnQueryRadio);
            Head.AddDateSpan("TimeKay", new smap("OptTime", "预订时间", "UserFinTime", "提货时间", "FinTime", "实际提货", "", "", ""));
            // The search box matches against the ExchNo, UserName and UserMobile keys.
            Head.AddSearch("SearchKay", new vstring("ExchNo", "UserName", "UserMobile"));
            Head.AddButtonQuery(OnQueryClick);
            // The handle decides how many days the header's date span may cover.
            Head.SetLimitDayMax(m_Handle.GetQueryDayMax());
            m_ViewFrom.SetHeadView(Head);
            ViewBind Pane = new ViewBind();
            Pane.AddField(new ViewStyle() { FillHeight = true, Margin = 0 }, new FieldHtmlList("OrderList", OnCreateOrderList));
            m_ViewFrom.SetPaneView(Pane);
            FootViewBind Foot = new FootViewBind();
            Foot.AddButton("提货", "PreFin", OnPreFin);
            Foot.AddButton("作废", "PreCancel", OnPreCancel);
            Foot.AddButton("退货", "PreRefund", OnPreRefund);
            Foot.AddButton("同城配送", "DeliveryInfo", OnDeliveryInfo, FootAlignType.Right);
            m_ViewFrom.SetPaneFoot(Foot);
            
            ViewBind Right = new ViewBind();
            m_DetailWidget.AddViewBind(Right);
            m_ViewFrom.SetRightView(Right);
            FootViewBind RFoot = new FootViewBind();
            RFoot.AddButton("打印", "PrePrint", OnPrePrint);
            RFoot.AddButton("发票", "Print", OnInvoice);
            RFoot.AddButton("修改信息", "PreUserEdit", OnPreUserEdit);
            RFoot.AddButton("记录查询", "PreUserLog", OnPreUserLog);
            m_ViewFrom.SetRightFoot(RFoot);

            // Loads the first list while the screen is built, using the Wait mode and the header's
            // initial conditions.
            UpData();
        }
        private void OnCreateOrderList(string Kay, HtmlListData HtmlList)
        {
            HtmlList.SetCallItemClick(OnOrderItemClick);
            // The list binds the handle's order entity directly, so m_Handle.UpOrderList followed
            // by RefreshData is enough to change what is shown.
            HtmlList.BindData(m_Handle.GetOrderEntity());
        }
        //单据列表
        private void OnOrderItemClick(smap Info)
        {
            UpDetail();
        }
        //查询方式选择
        private void OnQueryRadio(string ID, HtmlEventArgs Event)
        {
            // Resets to Wait first, so OrderWait and any ID not checked below both query waiting
            // orders.
            m_QueryMode = Pre.PreOrderHandle.QueryMode.Wait;;
            if (ID == "OrderSucce") m_QueryMode = Pre.PreOrderHandle.QueryMode.Succe;
            if (ID == "OrderRefund") m_QueryMode = Pre.PreOrderHandle.QueryMode.Refund;

            UpData();
        }
        //查询按钮
        private void OnQueryClick(string ID, HtmlEventArgs Event)
        {
            // The query button switches to Order mode, so the header's date span and search text
            // drive the query instead of a status button.
            m_QueryMode = Pre.PreOrderHandle.QueryMode.Order;

            UpData();
        }
        //刷新数据
        private void UpData()
        {
            // The list is reloaded before UpDetail reads the selection, so the detail pane always
            // follows the refreshed list rather than a row that may no longer be present.
            m_Handle.UpOrderList(m_QueryMode, m_ViewFrom.GetHeadWhere(), m_ViewFrom.GetHeadSearch());
            m_ViewFrom.GetHtmlList("OrderList").RefreshData();
            UpDetail();
        }
        //刷新单据信息
        private void UpDetail()
        {
            m_SelectSID = m_ViewFrom.GetHtmlList("OrderList").GetSelected("SID");
            // With nothing selected the detail pane keeps its old content and m_SelectSID stays
            // empty, which disables every action.
            if (m_SelectSID == "") return;
            // Order header, detail lines, gifts and payments are four separate queries for the
            // same SID, all handed to the detail widget at once.
            PreMasterMeta order = m_PreQuery.GetOrderInfo(m_SelectSID);
            BaseMetaList<BuyDetailMeta> list = m_PreQuery.GetOrderDetail(m_SelectSID);
            GiveDetailList glist = m_PreQuery.GetGiveList(m_SelectSID);
            PayList plist = m_PreQuery.GetPayList(m_SelectSID);
            
            m_DetailWidget.UpDetailView(order, list, glist, plist);
        }

        //预定修改
        private void OnPreUserEdit(string ID, HtmlEventArgs Event)
        {
            if (m_SelectSID == "") return;
            //单据校验
            if (!m_Handle.VerifUserEdit(m_SelectSID, out string verif))
            {
                ToastView.Show(this, verif); return;
            }
            PreMasterMeta pre = m_PreQuery.GetOrderInfo(m_SelectSID);
            PreInfoView form = new PreInfoView(pre);
            // A cancelled dialog leaves the order and list untouched.
            if (form.ShowDialog(this) == false) return;
            // Only the edited order is reloaded in the handle, not the whole list, and the detail
            // pane is not refreshed here.
            m_Handle.UpOrderList(m_SelectSID);
            m_ViewFrom.GetHtmlList("OrderList").RefreshData();
        }
        //历史记录列表
        private void OnPreUserLog(string ID, HtmlEventArgs Event)
        {
            if (m_SelectSID == "") return;
            vmap temp = m_Handle.GetUserLog(m_SelectSID);
            // The popup columns are OptTime, FieldKay, OldValue and NewValue, matching the log
            // rows returned by the handle.
            TouchPopupListTip Popup = new TouchPopupListTip(new smap("OptTime", "修改时间", "FieldKay", "修改项", "OldValue", "原值", "NewValue", "新值"), PopupCreateList);
            Popup.SetData(temp);
            Popup.ShowPopup(this, GetShowView(), null, PopupView.Location.BottomLeft);
        }
        //弹窗列表
        private void PopupCreateList(string kay, ListViewData ListView)
        {
            ListView.Format.SetFormat("OptTime", ColumnDataType.S_DateTime_yyMdHms);
            // FieldKay codes are shown through the display map from BuyOpera.GetPreUserLogMap
            // instead of as raw keys.
            ListView.Source.SetColumnDisplay("FieldKay", BuyOpera.GetPreUserLogMap());
        }
        //提货操作
        private void OnPreFin(string ID, HtmlEventArgs Event)
        {
            if (m_SelectSID == "") return;
            if (!m_Handle.VerifFin(m_SelectSID, out string verif))
            {
                ToastView.Show(this, verif); return;
            }
            PreFinView form = new PreFinView(m_SelectSID);
            if (form.ShowDialog(this) == false) return;
            // A finished pickup changes the order's status, so the full list is reloaded with
            // UpData and the order can drop out of the Wait view.
            UpData();
        }
        //取消操作
        private void OnPreCancel(string ID, HtmlEventArgs Event)
        {
            if (m_SelectSID == "") return;
            // VerifFun with "Cancel" runs before the order check; a false result stops the action
            // with no toast from this method.
            if (VerifFun("Cancel") == false) return;
            if (!m_Handle.VerifCancel(m_SelectSID, out string verif))
            {
                ToastView.Show(this, verif); return;
            }
            // Cancel and refund share PreRefundView and differ only in the RefundType passed.
            PreRefundView form = new PreRefundView(m_SelectSID, PreRefundView.RefundType.Cancel);
            if (form.ShowDialog(this) == false) return;
            UpData();
        }
        //退货操作
        private void OnPreRefund(string ID, HtmlEventArgs Event)
        {
            if (m_SelectSID == "") return;
            // Same two-step gate as cancel: VerifFun with "Refund" first, then the order-level
            // check.
            if (VerifFun("Refund") == false) return;
            if (!m_Handle.VerifRefund(m_SelectSID, out string verif))
            {
                ToastView.Show(this, verif); return;
            }
            PreRefundView form = new PreRefundView(m_SelectSID, PreRefundView.RefundType.Refund);
            if (form.ShowDialog(this) == false) return;
            UpData();
        }
        //打印预定
        private void OnPrePrint(string ID, HtmlEventArgs Event)
        {
            if (m_SelectSID == "") return;
            // Printing goes through the BaseShopQueryInter form of the pre-order query, with the
            // shop number from Config.
            BaseShopQueryInter order = m_PreQuery;
            if (!order.OrderPrint(Config.ShopNo, m_SelectSID)){
                ToastView.Show(this, "打印失败！");
            }
        }
        //修正发票
        private void OnInvoice(string ID, HtmlEventArgs Event)
        {
            if (m_SelectSID == "") return;
            //单据校验
            if (!m_Handle.VerifInvoice(m_SelectSID, out string verif))
            {
                ToastView.Show(this, verif); return;
            }
            BuyFinOrder finOrder = new BuyFinOrder(m_Connect);
            if (finOrder.PrintInvoice(m_SelectSID, out verif) == false)
            {
                ToastView.Show(this, verif);
            }
        }
        //是否需要配送
        private bool IsDelivery(PreMasterMeta Master)
        {
            // An order counts as a delivery when it already has a DeliverSID, or when both
            // UserLocation and UserAddress are filled. For example, an address with no location
            // and no DeliverSID gives false.
            if (!sys.IsNullOrEmpty(Master.DeliverSID)) return true;
            if (!sys.IsNullOrEmpty(Master.UserLocation) && !sys.IsNullOrEmpty(Master.UserAddress)) return true;
            return false;
        }
        //同城配送
        private void OnDeliveryInfo(string ID, HtmlEventArgs Event)
        {
            if (m_SelectSID == "") return;
            //取得单据
            PreMasterMeta master = m_PreQuery.GetOrderInfo(m_SelectSID);
            //是否配送单据
            if (!IsDelivery(master)) return;
            //配送切换锁定
            MutexLock mutex = new MutexLock(m_Connect, "Delivery");
            // If a Delivery lock already exists for this SID, the user is told to retry later
            // before any lock is attempted.
            if (mutex.IsExist(master.SID))
            {
                ToastView.Show(this, "该单正在配送处理中,请稍后再试！"); return;
            }
            // The lock is taken on the order SID with 300 passed as its second argument; a failed
            // lock also ends with a retry toast.
            if (!mutex.Lock(master.SID, 300))
            {
                ToastView.Show(this, "配送锁定失败,请稍后再试！"); return;
            }
            mutex.DelLock(master.SID);
        }

        //返回
        private void OnBackClick(string ID, HtmlEventArgs Event)
        {
            BackMainView();
        }
    }
}
