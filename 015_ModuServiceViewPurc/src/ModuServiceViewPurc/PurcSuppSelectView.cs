/*
 * Dialog for choosing one purchase order. The user filters by shop and date range, ticks suppliers
 * in a tree and picks a row from the resulting order list. Ticking a supplier or pressing Query
 * runs OnPurcQuery, which loads the matching orders and adds each order's waiting-arrival figure
 * for the row icon. Double-clicking a row, or confirming with a row selected, stores that row in
 * m_Master, which the caller reads through GetOrderInfo after Show.
 */
using ModuBase;
using ModuControl;
using ModuData;
using ModuHandleBase;
using ModuHandlePurc;
using ModuServiceView;
using ModuViewBind;
using ModuViewBox;
using ModuViewForm;
using System.Windows.Forms;


namespace ModuServiceViewPurc
{
    internal class PurcSuppSelectView : BaseBox
    {
        private FormSimpEdit m_ViewFrom;
        private ShopOpera m_ShopOpera;
        private ProdOpera m_ProdOpera;
        private PurcSuppOpera m_SuppOpera;
        private PurcSuppOrder m_SuppOrder;
        private PurcQueryOrder m_QueryOrder;

        /// <summary>
        /// Null until a row is chosen by double-click or confirm.
        /// </summary>
        private PurcOrderMasterMeta m_Master;

        protected override bool Show()
        {
            m_ViewFrom = new FormSimpEdit("选择单据");
            InitBind();
            m_ViewFrom.SetViewSize(1000, 700);
            m_ViewFrom.SetConfirmtCall(OnConfirm);
            // Returns what AddDialog reports for the dialog.
            return this.AddDialog(m_ViewFrom);
        }

        public PurcOrderMasterMeta GetOrderInfo()
        {
            return this.m_Master;
        }

        private void InitBind()
        {
            // The helpers are created before the fields because the shop combo and the tree and
            // list callbacks read from them.
            this.m_ShopOpera = new ShopOpera(this.m_Connect);
            this.m_ProdOpera = new ProdOpera(this.m_Connect);
            this.m_SuppOpera = new PurcSuppOpera(this.m_Connect);
            this.m_SuppOrder = new PurcSuppOrder(this.m_Connect);
            this.m_QueryOrder = new PurcQueryOrder(this.m_Connect);

            ViewBind vBind = new ViewBind();
            vBind.AddField(
                new FieldComboBox("采购门店", "ShopNo", m_ShopOpera.GetShopMap(ShopType.StoreDepot), new FieldComboBox.ItemStyle() { DefaultOne = true }),
                 new FieldDate("开单时间", "OptTimeStart"), new FieldDate(" 到", "OptTimeEnd"),
                 new FieldButton("查询", "PurcQuery", OnPurcQuery));
            vBind.AddField(new FieldTreeView("PurcSupp", OnSuppTreeCreate), new FieldListView("PurcList", OnPurcListCreate));
            vBind.SetStyle("PurcSupp", new FieldStyle() { Width = 350 });
            m_ViewFrom.Init(vBind);
        }

        private void OnSuppTreeCreate(string kay, TreeViewData TreeView)
        {
            TreeView.InstColumn("SuppNo", "PareNo", m_SuppOpera.GetSuppTreeColumn());
            // The check boxes drive the supplier filter used in OnPurcQuery.
            TreeView.SetShowCheck();
            TreeView.SetData(m_SuppOpera.GetSuppTreeData(""));
            TreeView.SetCallCheck(OnPurcSuppCheck);
        }

        private void OnPurcSuppCheck(smap Info, bool Checked, int NodeID)
        {
            // Any tick or untick reruns the query at once.
            OnPurcQuery("");
        }

        private void OnPurcListCreate(string kay, ListViewData ListView)
        {
            ListView.InstColumn(new smap(
                "ShopNo", "采购门店",
                "PurcNo", "单号",
                "OptTime", "开单时间",
                "SuppNo", "供应商",
                "PurcSum", "采购金额",
                "ArriveSum", "入库金额"));
            ListView.Source.SetColumnDisplay("ShopNo", m_ShopOpera.GetShopMap());
            ListView.Source.SetColumnDisplay("SuppNo", m_SuppOpera.SuppInfo.GetMap());
            // The WaitArrive value attached in OnPurcQuery drives a Diff icon on the ArriveSum
            // column.
            ListView.Format.SetRule("WaitArrive", "ArriveSum", new ColumnRuleIconSet(RuleIconType.Diff));
            ListView.SetCallRowDoubleClick(OnRowCallClick);
        }

        private void OnRowCallClick(smap Info)
        {
            // A double-click takes the row and hides the window directly, without the selection
            // check in OnConfirm.
            m_Master = new PurcOrderMasterMeta(Info);
            m_ViewFrom.HideWind(true);
        }

        private void OnPurcQuery(string kay)
        {
            smap Data = m_ViewFrom.GetData();
            vstring SuppKay = m_ViewFrom.GetTreeView("PurcSupp").GetCheckKay();

            DBWhere where = new DBWhere();
            where.Add("OptTime", Data["OptTimeStart"], Data["OptTimeEnd"] + " 23:59:59");
            where.Add("ShopNo", Data["ShopNo"]);
            // When no supplier is ticked, no supplier filter is applied.
            if (SuppKay.size() > 0) where.AddIn("SuppNo", SuppKay);

            BaseMetaList<PurcOrderMasterMeta> OrderMaster = m_SuppOrder.QueryOrderList(where);

            // Waiting-arrival values are looked up by order SID and joined onto each row under
            // WaitArrive through AddExtend on SID.
            smap OrderWait = m_QueryOrder.QueryWaitArrive(OrderMaster.GroupBy(s => s.SID));
            vmap Master = OrderMaster.ToVmap();
            Master.AddExtend("SID", "WaitArrive", OrderWait);
            m_ViewFrom.GetListView("PurcList").SetData(Master);
        }

        bool OnConfirm()
        {
            smap Info = m_ViewFrom.GetListView("PurcList").GetSelected();
            // Confirm refuses to close until a row is selected.
            if (Info == null) return ToastView.Show(m_ViewFrom, "请选择一个单据!");

            m_Master = new PurcOrderMasterMeta(Info);
            return true;
        }
    }
}
