/*
 * Abstract base for an order-browsing screen: a subclass fills an OrderParam in InitParam, and
 * InitBind turns those settings into a header of filters and badges, an order list pane, a foot
 * bar and an optional right-hand detail panel, then loads data once. UpData queries badge counts,
 * fills the order list from either the header filters or the chosen badge, and then refreshes the
 * detail panel. UpDetail reads the current list selection, fills each enabled detail pane for that
 * SID and records it in m_SelectSID. The print and refund buttons act only on m_SelectSID. A
 * completed refund reloads the whole screen.
 */
using ModuBase;
using ModuClientView;
using ModuConfig;
using ModuControl;
using System;
using ModuHandleBase;
using ModuViewBind;
using ModuViewBox;
using ModuHandleOrder;
using TorteRia;
using NorleZo;
using ModuHandleDevice;

namespace DaltaTor
{
    /// <summary>
    /// Only InitParam is required; every other hook has an empty or default body, so a subclass
    /// overrides just the parts of the screen it changes.
    /// </summary>
    public abstract class OrderHtmlView : BaseView
    {
        /// <summary>
        /// Settings read once when the screen is built and again on every refresh; the view flags
        /// decide which fields exist, so they should not change after InitBind.
        /// </summary>
        public class OrderParam
        {
            /// <summary>
            /// Used by the default list, badge, detail, pay, give, order-info and print paths, so
            /// it must be set unless each of those paths is overridden or turned off.
            /// </summary>
            public BaseShopQueryInter Query = null;
            /// <summary>
            /// When null the foot bar gets no refund button, and OrderRefund only reports that the
            /// action is impossible.
            /// </summary>
            public BaseShopRefundInter Refund = null;
            /// <summary>
            /// Added to every Query-mode filter and passed to each badge query; null adds no
            /// condition.
            /// </summary>
            public DBWhere DefaultWhere = null;
            /// <summary>
            /// When ShopKay is empty, ShopNo is passed to the query as its own argument; otherwise
            /// it is merged into the where clause under the column named by ShopKay.
            /// </summary>
            public string ShopNo = "";
            public string ShopKay = "";
            public string Title = "";
            /// <summary>
            /// A non-empty list adds a search box to the header.
            /// </summary>
            public vstring Search = new vstring();
            /// <summary>
            /// A non-empty key adds a combo box whose options are ComboInfo plus an empty-valued
            /// "all" entry.
            /// </summary>
            public string ComboKay = "";
            public smap ComboInfo = new smap();
            /// <summary>
            /// Empty means a plain date span; otherwise these entries are handed to the date span
            /// as preset choices.
            /// </summary>
            public smap TimeCombo = new smap();
            /// <summary>
            /// Header key of the date span, and also the column formatted as DateTime in list-view
            /// mode.
            /// </summary>
            public string TimeKay = "OptTime";
            /// <summary>
            /// Chooses an HTML list or a list view for "OrderList"; the row-check wiring and
            /// GetCheckSID work through the list view.
            /// </summary>
            public bool IsHtmlList = false;
            /// <summary>
            /// When false no right panel is built and UpDetail returns at once, so m_SelectSID
            /// stays "" and Print and Refund do nothing.
            /// </summary>
            public bool IsRightView = true;
            public bool IsDetailView = true;
            public bool IsPayView = true;
            public int PayHeight = 150;
            public bool IsGiveView = false;
            public bool IsInfoView = false;
            /// <summary>
            /// The heights are fixed pane heights in the right panel; the detail list alone fills
            /// the remaining height.
            /// </summary>
            public int InfoHeight = 200;
            public bool IsOtherView = false;
            public int OtherHeight = 300;
            /// <summary>
            /// Adds a header switch that shows or hides row checkboxes, and makes checking a row
            /// refresh the detail.
            /// </summary>
            public bool MultiCheck = false;
            /// <summary>
            /// Zero or less keeps the default right panel width.
            /// </summary>
            public int DetailWidth = 0;
            /// <summary>
            /// Used in the refund button label, the confirmation text and every result message; the
            /// exact value "作废" makes OnRefund check the Cancel permission instead of Refund.
            /// </summary>
            public string RefundTitle = "退款";
            /// <summary>
            /// Each entry becomes a header button keyed by the enum's integer value; a non-empty
            /// map starts the screen in Badge mode and costs one badge query per entry on every
            /// UpData.
            /// </summary>
            public map<QueryBadgeType, string> Badge = new map<QueryBadgeType, string>();
            /// <summary>
            /// Called right after the title is added and before any other header control.
            /// </summary>
            public CustomCallEvent OnCustomHeadView = null;
            /// <summary>
            /// Columns whose values are swapped for user names in ChangeData.
            /// </summary>
            public vstring SignUserName = new vstring();
        }

        public delegate void CustomCallEvent(HeadViewBind HeadView);

        /// <summary>
        /// Query fills the list from the header filters; Badge fills it from the list returned for
        /// m_BadgeType.
        /// </summary>
        private enum HandleMode
        {
            Query,
            Badge
        }

        private HandleMode m_HandleMode;
        /// <summary>
        /// Read only in Badge mode; starts at the enum's default value.
        /// </summary>
        private QueryBadgeType m_BadgeType;
        protected TouchSimpHandle m_ViewFrom;
        /// <summary>
        /// Created in InitBind from m_Connect and used for config limits and user-name lookups.
        /// </summary>
        private SyemOpera m_SyemOpera;
        private OrderParam m_Param = new OrderParam();

        /// <summary>
        /// Called once, at the start of InitBind, before anything reads m_Param.
        /// </summary>
        protected abstract void InitParam(OrderParam Param);

        /// <summary>
        /// m_ViewFrom must exist before InitBind, which configures its head, pane and foot and
        /// loads data through it; it is added to the view only once fully set up.
        /// </summary>
        public override void InitControl()
        {
            m_ViewFrom = new TouchSimpHandle(this);
            InitBind();
            AddViewFrom(m_ViewFrom);
        }

        private void InitBind()
        {
            m_SyemOpera = new SyemOpera(m_Connect);
            InitParam(m_Param);

            HeadViewBind HeadView = new HeadViewBind();
            HeadView.AddTitle(m_Param.Title, OnBackClick);
            if (m_Param.OnCustomHeadView != null)
            {
                m_Param.OnCustomHeadView(HeadView);
            }

            // Button keys are the integer of each badge type, which OnQueryBadge parses back with
            // ToInt.
            if (m_Param.Badge.size() > 0)
            {
                HeadView.AddButtonGroup("BadgeButton", m_Param.Badge.Tosmap(s => sys._i(s), s => s), OnQueryBadge);
            }
            if(m_Param.ComboKay != "")
            {
                HeadView.AddComboBox(m_Param.ComboKay, m_Param.ComboInfo.Mixin("", "全部"), OnComboChanged);
            }
            if(m_Param.TimeCombo.size() == 0)
            {
                HeadView.AddDateSpan(m_Param.TimeKay);
            }
            else
            {
                HeadView.AddDateSpan(m_Param.TimeKay, m_Param.TimeCombo);
            }
            if(m_Param.Search.size() > 0)
            {
                HeadView.AddSearch("SearchKay", new vstring(m_Param.Search));
            }
            HeadView.AddButtonQuery(OnQueryClick);

            if (m_Param.MultiCheck)
            {
                HeadView.AddSwitch("CheckMode", "多选模式", OnCheckModeChanged);
            }

            // The shop-specific limit wins; a value of 0 or less falls back to the global setting,
            // e.g. shop 0 and global 31 gives 31.
            int QueryDayMax = m_SyemOpera.GetShopConfigInt(m_Param.ShopNo, "ShopQueryDayMax");
            if (QueryDayMax <= 0) QueryDayMax = m_SyemOpera.GetConfigInt("ShopQueryDayMax");
            HeadView.SetLimitDayMax(QueryDayMax);

            m_ViewFrom.SetHeadView(HeadView);

            ViewBind Pane = new ViewBind();
            // The field type picks which OnCreateOrderList overload the field calls back.
            if (m_Param.IsHtmlList)
            {
                Pane.AddField(new ViewStyle() { FillHeight = true }, new FieldHtmlList("OrderList", OnCreateOrderList));
            }
            else
            {
                Pane.AddField(new ViewStyle() { FillHeight = true }, new FieldListView("OrderList", OnCreateOrderList));
            }
            m_ViewFrom.SetPaneView(Pane);

            FootViewBind PaneFoot = new FootViewBind();
            CreateFoot(PaneFoot);
            m_ViewFrom.SetPaneFoot(PaneFoot);

            if (m_Param.IsRightView)
            {
                ViewBind RightView = new ViewBind();
                InitRightView(RightView);
                if (m_Param.DetailWidth > 0)
                {
                    m_ViewFrom.SetRightWidth(m_Param.DetailWidth);
                }
                m_ViewFrom.SetRightView(RightView);

                FootViewBind RightFoot = new FootViewBind();
                CreateRight(RightFoot);
                m_ViewFrom.SetRightFoot(RightFoot);
            }

            // With badges the first load shows the default badge type's list instead of a filtered
            // query.
            if (m_Param.Badge.size() > 0)
            {
                m_HandleMode = HandleMode.Badge;
                m_BadgeType = default(QueryBadgeType);
            }
            else
            {
                m_HandleMode = HandleMode.Query;
            }
            // Runs last because it fills fields that exist only after the pane and right view are
            // set.
            UpData();
        }

        /// <summary>
        /// Adds each enabled pane in a fixed order, with a separator line before every pane after
        /// the detail list; if none is enabled an empty filler takes the space.
        /// </summary>
        protected virtual void InitRightView(ViewBind RightView)
        {
            if (m_Param.IsDetailView)
            {
                RightView.AddField(new ViewStyle() { FillHeight = true }, new FieldListView("DetailList", OnCreateDetailList));
            }
            if (m_Param.IsGiveView)
            {
                RightView.AddField(new FieldTouchLine(1));
                RightView.AddField(new ViewStyle(150), new FieldListView("", "GiveList", new smap("ItemNo", "编号", "ItemName", "赠品名称", "ItemCnt", "数量", "ItemSum", "金额")));
            }
            if (m_Param.IsPayView)
            {
                RightView.AddField(new FieldTouchLine(1));
                RightView.AddField(new ViewStyle(m_Param.PayHeight), new FieldListView("", "PayList", new smap("PayName", "支付方式", "PayAmt", "支付金额", "PayInfo", "付款信息", "", "")));
            }
            if (m_Param.IsInfoView)
            {
                RightView.AddField(new FieldTouchLine(1));
                RightView.AddField(new ViewStyle(m_Param.InfoHeight), new FieldVListView("InfoList", OnCreateInfoList));
            }
            if (m_Param.IsOtherView)
            {
                RightView.AddField(new FieldTouchLine(1));
                RightView.AddField(new ViewStyle(m_Param.OtherHeight), new FieldListView("OtherList", OnCreateOtherList));
            }
            if (RightView.GetFieldList().size() == 0)
                RightView.AddField(new ViewStyle() { FillHeight = true }, new FieldEmpty());
        }

        /// <summary>
        /// Cleared at the start of each UpDetail and set only after the detail panes were filled,
        /// so an empty selection leaves it "".
        /// </summary>
        private string m_SelectSID = "";

        /// <summary>
        /// Slot carries the switch state; true shows the checkboxes on the order list.
        /// </summary>
        private void OnCheckModeChanged(string ID, HtmlEventArgs Event)
        {
            if (sys.IsBool(Event.Slot))
            {
                m_ViewFrom.GetListView("OrderList").SetShowCheck();
            }
            else
            {
                m_ViewFrom.GetListView("OrderList").SetHideCheck();
            }
        }

        /// <summary>
        /// HTML-list mode only lets the subclass set up the list and wires item clicks to refresh
        /// the detail.
        /// </summary>
        private void OnCreateOrderList(string kay, HtmlListData HtmlList)
        {
            CreateOrderList(HtmlList);
            HtmlList.SetCallItemClick(OnOrderSelect);
        }

        protected virtual void CreateOrderList(HtmlListData ListView)
        {
        }

        /// <summary>
        /// List-view mode also formats the time column, maps RefundState codes to text and, with
        /// MultiCheck, refreshes the detail on row checks.
        /// </summary>
        private void OnCreateOrderList(string kay, ListViewData ListView)
        {
            CreateOrderList(ListView);
            ListView.Format.SetFormat(m_Param.TimeKay, ColumnDataType.DateTime);
            ListView.Source.SetColumnDisplay("RefundState", HandleOpera.GetRefundStateMap());

            ListView.SetCallRowSelect(OnOrderSelect);

            if (m_Param.MultiCheck)
            {
                ListView.SetCallRowCheck(OnOrderCheck);
            }
        }

        protected virtual void CreateOrderList(ListViewData ListView)
        {
        }

        private void OnCreateDetailList(string kay, ListViewData ListView)
        {
            CreateDetailList(ListView);
        }

        protected virtual void CreateDetailList(ListViewData ListView)
        {
        }

        private void OnCreateInfoList(string kay, VListViewData ListView)
        {
            CreateInfoList(ListView);
        }

        protected virtual void CreateInfoList(VListViewData ListView)
        {
        }

        private void OnCreateOtherList(string kay, ListViewData ListView)
        {
            CreateOtherList(ListView);
        }

        protected virtual void CreateOtherList(ListViewData ListView)
        {
        }

        /// <summary>
        /// "New order" is always added; the refund button appears only when a refund interface is
        /// set.
        /// </summary>
        protected virtual void CreateFoot(FootViewBind Bind)
        {
            if (m_Param.Refund == null)
            {
                Bind.AddButton("新开单", "NewOrder", OnNewOrder,FootAlignType.Left);
            }
            else
            {
                Bind.AddButton("新开单", "NewOrder", OnNewOrder, FootAlignType.Left);
                Bind.AddButton(m_Param.RefundTitle, "Refund", OnRefund, FootAlignType.Left);
            }
        }

        protected virtual void CreateRight(FootViewBind Bind)
        {
            Bind.AddButton("打印", "Print", OnPrint,FootAlignType.Left);
        }

        /// <summary>
        /// Hook that may rewrite the detail rows for the selected order before they are shown.
        /// </summary>
        protected virtual void TransDetail(smap Info, ref vmap Data)
        {
        }

        protected virtual void TransInfo(ref smap Info)
        {
        }

        /// <summary>
        /// The default null is handed straight to the "OtherList" field.
        /// </summary>
        protected virtual vmap GetOtherList(smap Info)
        {
            return null;
        }

        /// <summary>
        /// Both selection and check handlers ignore their arguments, because UpDetail reads the
        /// current selection itself.
        /// </summary>
        private void OnOrderSelect(smap Info)
        {
            UpDetail();
        }

        private void OnOrderCheck(int RowHandle, vmap Data)
        {
            UpDetail();
        }

        /// <summary>
        /// Reloads in the current mode; in Badge mode the combo value does not reach the list,
        /// since badge queries take only DefaultWhere.
        /// </summary>
        private void OnComboChanged(string ID, HtmlEventArgs Event)
        {
            UpData();
        }

        private void OnQueryClick(string ID, HtmlEventArgs Event)
        {
            m_HandleMode = HandleMode.Query;
            UpData();
        }

        /// <summary>
        /// ID is the button key built from the badge type's integer value.
        /// </summary>
        private void OnQueryBadge(string ID, HtmlEventArgs Event)
        {
            m_HandleMode = HandleMode.Badge;
            m_BadgeType = (QueryBadgeType)ID.ToInt();
            UpData();
        }

        protected void SetSearchValue(string Value)
        {
            m_ViewFrom.SetHeadSearch(Value);
        }

        /// <summary>
        /// Default list query; see ShopKay for how the shop filter is applied.
        /// </summary>
        protected virtual vmap QueryOrderList(DBWhere Where)
        {
            if (sys.IsNullOrEmpty(m_Param.ShopKay))
            {
                return m_Param.Query.QueryOrderList(m_Param.ShopNo, Where);
            }
            else
            {
                return m_Param.Query.QueryOrderList(DBWhere.Merge(Where, new DBWhere(m_Param.ShopKay, m_Param.ShopNo)));
            }
        }

        protected virtual vmap QueryOrderDetail(string SID)
        {
            return m_Param.Query.GetOrderDetail(SID);
        }

        protected virtual void TransData(ref vmap Data)
        {
        }

        /// <summary>
        /// Badge counts are refreshed on every call, even in Query mode, so the header numbers stay
        /// current.
        /// </summary>
        protected void UpData()
        {
            map<QueryBadgeType, vmap> BadgeData = new map<QueryBadgeType, vmap>();

            if (m_Param.Badge.size() > 0)
            {
                smap BadgeInfo = new smap();
                foreach (var item in m_Param.Badge.each())
                {
                    vmap badge = m_Param.Query.QueryBadgeList(m_Param.ShopNo, item.Key, m_Param.DefaultWhere);
                    // Header badge keys take the form "Badge" plus the type's integer, holding the
                    // row count.
                    BadgeInfo.Add("Badge" + sys._i(item.Key), badge.size());
                    BadgeData.Add(item.Key, badge);
                }
                m_ViewFrom.SetHeadBadge(BadgeInfo);
            }

            vmap GridData = new vmap();
            if (m_HandleMode == HandleMode.Query)
            {
                DBWhere Where = new DBWhere();
                if (m_Param.DefaultWhere != null) Where.Add(m_Param.DefaultWhere);
                Where.Add(m_ViewFrom.GetHeadWhere());

                GridData = QueryOrderList(Where);
            }
            else if (m_HandleMode == HandleMode.Badge)
            {
                // A badge type with no entry in the map, such as the default value when it is not
                // configured, leaves the list empty.
                if (BadgeData.find(m_BadgeType))
                {
                    GridData = BadgeData[m_BadgeType];
                }
            }

            // The list is filled before the detail refresh because UpDetail reads its selection
            // from that list.
            GridData = ChangeData(GridData);
            UpOrderList(GridData);
            UpDetail();
        }

        /// <summary>
        /// Runs the subclass TransData hook first, then for each name column looks up the distinct
        /// values in one call and replaces them in every row.
        /// </summary>
        private vmap ChangeData(vmap Data)
        {
            TransData(ref Data);
            if (m_Param.SignUserName.size() > 0)
            {
                foreach (var item in m_Param.SignUserName.each())
                {
                    smap UserName = m_SyemOpera.GetUserName(Data.Distinct(item));
                    Data = Data.ReplaceValue(item, UserName);
                }
            }
            return Data;
        }

        protected HtmlListData GetHtmlList()
        {
            return m_ViewFrom.GetHtmlList("OrderList");
        }

        protected virtual void UpOrderList(vmap Data)
        {
            if (m_Param.IsHtmlList)
            {
                m_ViewFrom.GetHtmlList("OrderList").SetData(Data);
            }
            else
            {
                m_ViewFrom.GetListView("OrderList").SetData(Data);
            }
        }

        private smap GetSelected()
        {
            if (m_Param.IsHtmlList)
            {
                return m_ViewFrom.GetHtmlList("OrderList").GetSelected();
            }
            else
            {
                return m_ViewFrom.GetListView("OrderList").GetSelected();
            }
        }

        /// <summary>
        /// Returns at once without a right panel; otherwise it fills every enabled pane for the
        /// selected order or clears them all.
        /// </summary>
        protected virtual void UpDetail()
        {
            if (!m_Param.IsRightView) return;
            m_SelectSID = "";
            smap Info = GetSelected();
            if (Info == null || Info.size() == 0)
            {
                EmptyDetail();
            }
            else
            {
                // Rows in the order list must carry an "SID" column for the detail, print and
                // refund paths to work.
                string SID = Info["SID"];
                UpDetailView(SID, Info);
                m_SelectSID = SID;
                OrderDetail(SID, Info);
            }
        }

        protected virtual void UpDetailView(string SID, smap Info)
        {
            if (m_Param.IsDetailView)
            {
                // Lets the subclass adjust the detail list's layout for this order before its rows
                // are assigned.
                CustomDetailList(m_ViewFrom.GetListView("DetailList"), Info);

                vmap DetailList = QueryOrderDetail(SID);
                TransDetail(Info, ref DetailList);
                m_ViewFrom.SetFieldSource("DetailList", DetailList);
            }

            if (m_Param.IsPayView)
            {
                vmap PayList = m_Param.Query.GetPayList(SID);
                m_ViewFrom.SetFieldSource("PayList", PayList);
            }
            if (m_Param.IsGiveView)
            {
                vmap GiveList = m_Param.Query.GetGiveList(SID);
                m_ViewFrom.SetFieldSource("GiveList", GiveList);
            }
            if (m_Param.IsInfoView)
            {
                // Works on a copy so TransInfo cannot alter the selected row's own data.
                smap OrderInfo = Info.Copy();
                TransInfo(ref OrderInfo);
                m_ViewFrom.SetFieldData("InfoList", OrderInfo);
            }

            if (m_Param.IsOtherView)
            {
                vmap OtherList = GetOtherList(Info);
                m_ViewFrom.SetFieldSource("OtherList", OtherList);
            }
        }

        protected void SetDetailList(vmap Data)
        {
            m_ViewFrom.SetFieldSource("DetailList", Data);
        }

        /// <summary>
        /// Puts an empty source into every enabled pane, matching the panes UpDetailView fills.
        /// </summary>
        protected void EmptyDetail()
        {
            if (m_Param.IsDetailView)
            {
                m_ViewFrom.SetFieldSource("DetailList", new vmap());
            }

            if (m_Param.IsPayView)
            {
                m_ViewFrom.SetFieldSource("PayList", new vmap());
            }
            if (m_Param.IsGiveView)
            {
                m_ViewFrom.SetFieldSource("GiveList", new vmap());
            }
            if (m_Param.IsInfoView)
            {
                m_ViewFrom.SetFieldData("InfoList", new smap());
            }
            if (m_Param.IsOtherView)
            {
                m_ViewFrom.SetFieldSource("OtherList", new vmap());
            }
        }

        /// <summary>
        /// With MultiCheck on and checkboxes shown, returns every checked SID; otherwise the single
        /// selected SID, or an empty list when nothing is selected.
        /// </summary>
        protected vstring GetCheckSID()
        {
            ListViewData ListView = m_ViewFrom.GetListView("OrderList");
            if (m_Param.MultiCheck && ListView.Option.IsCheckBoxRow())
            {
                return ListView.GetMultiSelect("SID");
            }
            else
            {
                string SID = ListView.GetSelected("SID");
                if (SID == "") return new vstring();
                return new vstring(SID);
            }
        }

        /// <summary>
        /// After the New permission passes, both OrderNew overloads are called in turn, so a
        /// subclass may override either one.
        /// </summary>
        protected void OnNewOrder(string ID, HtmlEventArgs Event)
        {
            if (!VerifFunNew()) return;
            OrderNew(ID, Event);
            OrderNew(ID);
        }

        protected virtual void OrderNew(string ID, HtmlEventArgs Event)
        {
        }

        protected virtual void OrderNew(string Kay)
        {
        }

        /// <summary>
        /// Uses the SID recorded by the last UpDetail, not a fresh read of the list.
        /// </summary>
        protected void OnPrint(string ID, HtmlEventArgs Event)
        {
            if (m_SelectSID == "") return;
            OrderPrint(m_SelectSID);
        }

        /// <summary>
        /// These helpers pass fixed function keys to VerifFun: "New", "Refund", "Cancel" and
        /// "OrderEdit".
        /// </summary>
        protected bool VerifFunNew()
        {
            return VerifFun("New");
        }

        protected bool VerifFunRefund()
        {
            return VerifFun("Refund");
        }

        protected bool VerifFunCancel()
        {
            return VerifFun("Cancel");
        }

        protected bool VerifFunEdit()
        {
            return VerifFun("OrderEdit");
        }

        /// <summary>
        /// Default confirmation built from RefundTitle; the SID is not used.
        /// </summary>
        protected virtual bool ConfirmTips(string SID)
        {
            return MessageView.Confirm("是否确认"+ m_Param.RefundTitle + "？");
        }

        /// <summary>
        /// Order of checks: a selected order, then permission, then confirmation, then the refund
        /// itself; the list reloads only after a successful refund.
        /// </summary>
        protected void OnRefund(string ID, HtmlEventArgs Event)
        {
            if (m_SelectSID == "") return;

            if (m_Param.RefundTitle == "作废")
            {
                if (!VerifFunCancel()) return;
            }
            else
            {
                if (!VerifFunRefund()) return;
            }

            if (!ConfirmTips(m_SelectSID)) return;
            if (!OrderRefund(m_SelectSID)) return;

            UpData();
        }

        protected virtual void OnBackClick(string ID, HtmlEventArgs Event)
        {
            BackMainView();
        }

        public string GetSelectSID()
        {
            return m_SelectSID;
        }

        public smap GetSelectInfo()
        {
            return GetSelected();
        }

        protected smap GetOrderInfo(string SID)
        {
            return m_Param.Query.GetOrderInfo(SID);
        }

        public string GetFieldValue(string Kay)
        {
            return m_ViewFrom.GetFieldValue(Kay);
        }

        protected virtual bool VerifRefund(string SID)
        {
            return true;
        }

        protected virtual void CustomDetailList(ListViewData ListView, smap Info)
        {
        }

        protected virtual void OrderDetail(string SID, smap Info)
        {
        }

        protected virtual bool RefundInter(string SID, out string Err)
        {
            Err = "";
            return true;
        }

        protected virtual bool RefundExecute(string SID)
        {
            return m_Param.Refund.OrderRefund(SID,"");
        }

        private void OpenCashBox()
        {
            CashBoxDevice CashBoxDevice = new CashBoxDevice(m_Connect);
            CashBoxDevice.OpenBox(m_Param.ShopNo, Config.ComputerMac);
        }

        /// <summary>
        /// The early exits return the value of ToastView.Show; the interface check runs before the
        /// subclass's own VerifRefund.
        /// </summary>
        protected virtual bool OrderRefund(string SID)
        {
            if (m_Param.Refund == null) return ToastView.Show(this, "无法" + m_Param.RefundTitle);
            string Err;
            if(!m_Param.Refund.VerifRefund(SID,out Err))
            {
                return ToastView.Show(this, Err);
            }

            if (!VerifRefund(SID)) return false;

            // The cash box opens before the refund calls run.
            OpenCashBox();

            // The wait view is hidden on every return inside this block before the failure message
            // is shown.
            WaitView.Show(this);
            try
            {
                if (!RefundInter(SID, out Err))
                {
                    WaitView.Hide();
                    FlyoutBox.Show(this, m_Param.RefundTitle + "失败！" + Err);
                    return false;
                }
                if (!RefundExecute(SID))
                {
                    WaitView.Hide();
                    FlyoutBox.Show(this, m_Param.RefundTitle + "失败！");
                    return false;
                }
            }
            catch (BaseException ex)
            {
                WaitView.Hide();
                FlyoutBox.Show(this,ex.Message);
                return false;
            }
            WaitView.Hide();

            ToastView.Show(this, m_Param.RefundTitle + "成功！");

            return true;
        }

        /// <summary>
        /// Shows a toast only when the print call reports failure.
        /// </summary>
        protected virtual void OrderPrint(string SID)
        {
            if(!m_Param.Query.OrderPrint(m_Param.ShopNo, SID))
            {
                ToastView.Show(this, "打印失败！");
            }
        }
    }
}
