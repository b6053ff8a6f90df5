/*
 * Lists purchase arrival orders on the base order-list view and adds the edit, stock-in
 * confirmation, return and print actions. InitParam creates the shop, supplier, order and query
 * handlers, and the menu and columns rely on them. So the base view has to call InitParam before
 * the Create overrides. Most actions act on the order selected through GetSelectSID and do nothing
 * when that is empty. A successful confirmation refreshes the list through base.UpData.
 */
using ModuBase;
using ModuControl;
using ModuHandleBase;
using ModuHandleOrder;
using ModuHandlePurc;
using ModuServiceControl;
using ModuServiceView;
using ModuViewBind;
using ModuViewBox;

namespace ModuServiceViewPurc
{
    /// <summary>
    /// 采购入库管理控件
    /// </summary>
    class PurcArriveList : OrderListView,IPrintReportData,IBaseViewInfo
    {
        private ShopOpera m_ShopOpera;
        private PurcSuppOpera m_SuppOpera;
        private PurcArriveOrder m_PurcOrder;
        private PurcArriveQuery m_PurcQuery;

        /// <summary>
        /// Adds the print menu items. It calls back into this class through
        /// IPrintReportData.GetSource for the report data.
        /// </summary>
        private PrintReportBind m_PrintBind;


        protected override void InitParam(OrderParam Param)
        {
            m_PrintBind = new PrintReportBind(this);
            m_ShopOpera = new ShopOpera(m_Connect);
            m_SuppOpera = new PurcSuppOpera(m_Connect);
            m_PurcOrder = new PurcArriveOrder(m_Connect);
            m_PurcQuery = new PurcArriveQuery(m_Connect);

            Param.Title = "采购到货管理";
            // Only Query is set here; the menu handlers below open the edit and return forms.
            Param.Query = m_PurcOrder;
        }

        protected override void CreateMenu(MenuBind Menu)
        {
            MenuBind.MenuGroup Group = Menu.AddMenuGroup("编辑");
            // "Add" offers two sub-choices. Their keys, "Select" and "Manua", are the values
            // OnAddData tests.
            Group.AddListItem("添加", "Add", new smap("Select", "选择单据", "Manua", "手动录入"), MenuBind.MenuImg.Add, OnAddData);
            Group.AddItem("修改", "Edit", MenuBind.MenuImg.Edit, OnEditData);
            Group.AddItem("确认入库", "Apply", MenuBind.MenuImg.Apply, OnApplyData);

            Group = Menu.AddMenuGroup("操作");
            Group.AddItem("退货", "Return", MenuBind.MenuImg.Return, OnReturnData);

            m_PrintBind.SetMenu(Menu);
        }

        protected override void CreateQuery(QueryViewBind QueryView)
        {
            QueryView.AddDateTime("开单时间", "OptTime");
            QueryView.AddText("单号", "ExchNo");
            // The product filter lists products in the OnlySale range and is checked with
            // SelectProdExists against "Purc_StorDetail".
            QueryView.AddSelectList("商品编号", "ProdNo", new ProdSelectView(m_Connect, ProdSelectRange.OnlySale),
            new SelectProdExists(m_Connect, "Purc_StorDetail"));          
        }

        protected override void CreateOrderList(ListViewData ListView)
        {
            ListView.InstColumn(new smap(
                "ShopNo", "采购门店",
                "DepNo", "入库仓库",
                "ExchNo", "单号",
                "SuppNo", "供应商",
                "Consume", "到货金额",
                "OptTime", "开单时间",
                "State", "状态"
            ));
            // Code columns are shown as names through the lookup maps from the shop, depot,
            // supplier and state sources.
            ListView.Source.SetColumnDisplay("ShopNo", m_ShopOpera.GetShopMap());
            ListView.Source.SetColumnDisplay("DepNo", m_ShopOpera.GetDepotMap());
            ListView.Source.SetColumnDisplay("SuppNo", m_SuppOpera.SuppInfo.GetMap());
            ListView.Source.SetColumnDisplay("State", PurcOpera.GetOrderStateMap());

            ListView.Edit.AddButton(ColumnButtonType.Edit, OnListViewButtonClick);
        }

        protected override void CreateDetailList(ListViewData ListView)
        {
            ListView.InstColumn(new smap(
                "ProdNo", "商品编号",
                "ProdName", "商品名称",
                "ProdUnit", "单位",
                "Price", "单价",
                "Qty", "数量",
                "Amt", "金额"
            ));

        }

        private void OnAddData(string Kay)
        {
            if (Kay == "Select")
            {
                PurcSuppSelectView SelectView = new PurcSuppSelectView();
                // A cancelled selection dialog returns before any edit form is opened.
                if (!SelectView.Show(this)) return;                
                // Opens the arrival edit form built from the order info chosen in the supplier
                // selection view.
                base.ShowForm(new PurcArriveEdit(SelectView.GetOrderInfo()));
            }
            else if (Kay == "Manua")
            {
                PurcImportProd ImportView = new PurcImportProd();
                if (!ImportView.Show(this)) return;
                // Opens the arrival edit form built from the supplier number and master info
                // entered in the manual import view.
                base.ShowForm(new PurcArriveEdit(ImportView.GetSuppNo(), ImportView.GetMasterInfo()));
            }
        }

        private void OnEditData(string Kay)
        {
            string SID=base.GetSelectSID();
            if( SID=="" )return;

            base.ShowForm(new PurcArriveEdit(SID));
        }

        private void OnReturnData(string Kay)
        {
            string SID = base.GetSelectSID();
            if (SID == "") return;

            // The return form is built from the arrival order's master record. It is loaded here
            // by SID and not from the list row.
            PurcStorMasterMeta Master=m_PurcOrder.GetOrderInfo(SID);

            base.ShowForm(new PurcReturnEdit(Master));
        }

        private void OnApplyData(string Kay)
        {
            string SID = base.GetSelectSID();
            if (SID == "") return;

            string Error;

            // Validation runs first, and its message is shown as is. ConfirmOrder is reached only
            // when VerifConfirm passes.
            if( !m_PurcOrder.VerifConfirm( SID,out Error ) )
            {
                ToastView.Show(this, Error);
                return;
            }

            if( !m_PurcOrder.ConfirmOrder( SID ) )
            {
                ToastView.Show(this, "确认失败!");
            }
            else
            {
                ToastView.Show(this, "确认成功!");
                // The list is reloaded only on success, so the new state shows.
                base.UpData();
            }
 
        }

        private void OnListViewButtonClick(string Kay,smap Info,int Row)
        {
            // The clicked row's data is not used; editing goes through the current list selection.
            OnEditData("Edit");
        }

        ReportSource IPrintReportData.GetSource()
        {
            string SID = base.GetSelectSID();
            if (SID == "")
            {
                ToastView.Show(this, "请先选择单据!");
                // Returning null means there is no report source when no order is selected.
                return null;
            }

            // The wait indicator stays up while the report source is built and is disposed when
            // the using block exits.
            using( new WaitView(this) )
            {
                return m_PurcQuery.GetReportSource(SID);
            }
          
        }
    }
}
