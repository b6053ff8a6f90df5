/*
 * Edits one purchase arrival document in one of three modes: imported from a purchase order,
 * entered by hand for a supplier with source info, or reopened by SID. Show builds everything in a
 * fixed order. The PurcArriveHandle is loaded first, then the product list binding and the menu
 * (which reads the handle's shop), then the form and the detail panel, and UpViewData fills both
 * lists. Row edits and splits go through the handle, Save stores it and switches the view to Edit
 * mode, Apply confirms it, and printing needs a saved SID.
 */
using System;

using ModuBase;
using ModuHandleOrder;
using ModuHandleBase;
using ModuHandleDepot;
using ModuHandlePurc;
using ModuServiceView;
using ModuServiceControl;
using ModuViewBox;
using ModuViewForm;
using ModuViewBind;
using ModuControl;

namespace ModuServiceViewPurc
{
    /// <summary>
    /// 采购到货单编辑
    /// </summary>
    class PurcArriveEdit : BaseView, IPrintReportData
    {
        /// <summary>
        /// Decides how InitData loads the handle and whether Apply starts enabled; OnSaveData
        /// changes it to Edit after the first successful save.
        /// </summary>
        private HandleType m_Type;          // 编辑类型
        private ViewBind m_ViewBind;
        private MenuBind m_MenuBind;
        private FormSimpHandle m_ViewFrom;

        private PurcArriveHandle m_ArriveHandle;       // 操作事务
        private ShopOpera m_ShopOpera;
        private PrintReportBind m_PrintBind;

        /// <summary>
        /// Unit conversion helper used to add unit data to rows before display and to convert a
        /// split quantity to the product's default unit.
        /// </summary>
        private ProdUnitOpera m_UnitOpera;          // 单位转换操作管理
        /// <summary>
        /// Unit state tied to the Qty column, shared by the unit popup, ExtendProdUnit and
        /// RestoreProdUnit so rows are filled and read back with the same state.
        /// </summary>
        private ProdUnitColumn m_UnitColumn;        // 单位显示状态

        private PurcOrderMasterMeta m_OrderInfo;                // 采购订单信息
        private PurcSourceMasterMeta m_SourceInfo;              // 采购商品信息
        private string m_SourceSuppNo;                          // 采购供应商

        /// <summary>
        /// Stays empty for Add and Manua until the first save succeeds; the print source refuses to
        /// run while it is empty.
        /// </summary>
        private string m_SID = "";          // 编辑的单据ID

        enum HandleType
        {
            Add, Edit, Manua
        }

        /// <summary>
        /// 从订单添加
        /// </summary>
        /// <param name="Master"></param>
        public PurcArriveEdit(PurcOrderMasterMeta Master)
        {
            m_Type = HandleType.Add;
            m_OrderInfo = Master;
        }

        /// <summary>
        /// 手动添加
        /// </summary>
        /// <param name="SuppNo"></param>
        /// <param name="Source"></param>
        public PurcArriveEdit(String SuppNo, PurcSourceMasterMeta Source)
        {
            m_Type = HandleType.Manua;
            m_SourceInfo = Source;
            m_SourceSuppNo = SuppNo;
        }

        /// <summary>
        /// 修改模式
        /// </summary>
        /// <param name="SID"></param>
        public PurcArriveEdit(String SID)
        {
            m_Type = HandleType.Edit;
            m_SID = SID;
        }

        /// <summary>
        /// 显示管理
        /// </summary>
        public override void Show()
        {
            // InitData must run first: InitMenu reads the handle's master ShopNo and uses
            // m_ShopOpera, and the list callback asks the handle whether price is editable.
            InitData();
            InitBind();
            InitMenu();

            m_ViewFrom = new FormSimpHandle("采购到货编辑");
            // Init must come before InitRight and UpViewData, which set the detail view on this
            // form and fetch its ProdList list view.
            m_ViewFrom.Init(m_ViewBind, m_MenuBind);
            InitRight();

            UpViewData();
            AddChildForm(m_ViewFrom);
        }

        // 初始化数据
        private void InitData()
        {
            m_ShopOpera = new ShopOpera(m_Connect);
            m_ArriveHandle = new PurcArriveHandle(m_Connect);
            m_PrintBind = new PrintReportBind(this);
            m_UnitOpera = new ProdUnitOpera(m_Connect);
            m_UnitColumn = new ProdUnitColumn("Qty");

            // One loader runs per mode, and each fills the handle from a different source: the
            // stored document, the purchase order, or the supplier number plus source info.
            switch (m_Type)
            {
                case HandleType.Edit:
                    m_ArriveHandle.ReadData(m_SID);
                    break;
                case HandleType.Add:
                    m_ArriveHandle.ImportData(m_OrderInfo);
                    break;
                case HandleType.Manua:
                    m_ArriveHandle.ManuaData(m_SourceSuppNo, m_SourceInfo);
                    break;
            }
        }

        // 初始化菜单
        private void InitMenu()
        {
            MenuBind Menu = new MenuBind();
            MenuBind.MenuGroup menu_edit = Menu.AddMenuGroup("编辑");
            menu_edit.AddItem("保存", "Save", MenuBind.MenuImg.Save, OnSaveData);
            menu_edit.AddItem("确认入库", "Apply", MenuBind.MenuImg.Ok, OnApplyData);

            MenuBind.MenuGroup menu_purc = Menu.AddMenuGroup("入库信息");
            // Warehouse choices are limited to those of the document's shop; the selected value is
            // read back under the key DepNo when saving.
            menu_purc.AddComboBox("入库仓库", "DepNo", m_ShopOpera.GetShopDepMap(m_ArriveHandle.GetMasterInfo().ShopNo));

            // Adds the print menu items, which get their data from this class's
            // IPrintReportData.GetSource.
            m_PrintBind.SetMenu(Menu);
            m_MenuBind = Menu;
        }

        // 初始化界面
        private void InitBind()
        {
            ViewBind View = new ViewBind();
            View.AddField(new FieldListView("ProdList", OnListViewCreate));

            m_ViewBind = View;
        }

        // 初始化申请信息
        private void InitRight()
        {
            ViewBind View = new ViewBind();
            View.AddField(new FieldVListView("PurcInfo", OnVListViewPurcInfoCreate));

            m_ViewFrom.SetDetailView("订单信息", View);
            m_ViewFrom.SetRightWidth(400);
        }

        // 商品列表控制
        private void OnListViewCreate(String kay, ListViewData ListView)
        {
            ListView.InstColumn(new smap("ProdNo", "商品编号", "ProdName", "商品名称",
                                            "ProdUnit", "单位", "Price", "单价",
                                            "Qty", "入库数", "Amt", "入库金额"));
            ListView.Format.SetFormat("Qty", ColumnDataType.Double);
            ListView.Format.SetFormat("Amt", ColumnDataType.Double);
            // Each row gets two buttons: one opens the split dialog, the other the vender details.
            ListView.Edit.AddButton(ColumnButtonType.More, OnListProdSplit);
            ListView.Edit.AddButton(ColumnButtonType.Common, OnListProdMore);

            // 如果允许调整价格
            if (m_ArriveHandle.IsEditPrice()) ListView.Edit.SetEdit("Price");
            // Unit and quantity cells use popups, and the unit popup shares m_UnitColumn with
            // UpViewData and OnListProdChanged.
            ListView.Edit.SetComboBox("ProdUnit", new UnitListPopup(ListView, m_Connect, m_UnitColumn));
            ListView.Edit.SetPopupContainer("Qty", new UnitQtyPopup(m_Connect));
            ListView.Edit.SetCallChanged(OnListProdChanged);

            // Footer shows totals for the Amt and Qty columns.
            ListView.Footer.SetFooterSum("Amt", "Qty");
        }

        // 订单信息
        private void OnVListViewPurcInfoCreate(String kay, VListViewData ListView)
        {
            smap Source = new smap("ShopNo","采购门店", "SuppNo", "供应商", "", "", "", "");
            ListView.InstColumn(Source);
        }

        //---------------------------------------------------
        // 商品控制

        // 商品拆分
        private void OnListProdSplit(String Kay, smap Info, int RowHandle)
        {
            String PID = Info["PID"];
            double SplitQty = Info["Qty"].ToDouble();

            PurcProdSplitView filter = new PurcProdSplitView(SplitQty);
            // The split dialog starts from the row's current quantity; cancelling leaves the
            // document unchanged.
            if (!filter.Show(this)) return;
            
            double Qty = filter.GetSplitQty();
            ProdUnitType Unit = m_UnitOpera.GetUnitType(Info["ProdNo"], Info);
            // The entered quantity is converted to the product's default unit before SplitProd,
            // and the whole list is then rebuilt so the new row appears.
            Qty = m_UnitOpera.GetDefaultQty(Info["ProdNo"], Qty, Unit);
            m_ArriveHandle.SplitProd(PID, Qty);
            UpViewData();
        }

        // 商品更多
        private void OnListProdMore(String Kay, smap Info, int RowHandle)
        {
            String PID = Info["PID"];

            ProdVenderView filter = new ProdVenderView(Info["ProdNo"], m_ArriveHandle.GetVenderInfo(PID));
            if (!filter.Show(this)) return;
            // Vender details are stored on the handle only and are not a list column, so no
            // refresh follows.
            m_ArriveHandle.SetVenderInfo(PID, filter.GetVenderInfo());
        }

        // 列表改变
        private void OnListProdChanged(String Kay, smap Info, int Row, ListViewData View)
        {
            String PID = Info["PID"];
            double Amt;

            // Only Qty and Price edits are passed to the handle; changes to other columns are not
            // handled here.
            if (Kay == "Qty")
            {
                // RestoreProdUnit is applied to the row before Qty is read, so SetInQty receives
                // the restored value rather than the displayed one.
                m_UnitOpera.RestoreProdUnit(Info, m_UnitColumn);
                m_ArriveHandle.SetInQty(PID, Info["Qty"].ToDouble());
                // The handle recalculates the amount, and only this row's Amt cell is updated
                // instead of reloading the list.
                Amt = m_ArriveHandle.GetAmt(PID);
                View.SetRowData(Row, "Amt", Amt.ToStr());
            }
            else if (Kay == "Price")
            {
                m_UnitOpera.RestoreProdUnit(Info, m_UnitColumn);
                m_ArriveHandle.SetPrice(PID, Info["Price"].ToDouble());
                Amt = m_ArriveHandle.GetAmt(PID);
                View.SetRowData(Row, "Amt", Amt.ToStr());   
            }
        }

        //---------------------------------------------------

        // 更新数据
        private void UpViewData()
        {
            vmap Prod = m_ArriveHandle.GetListProdData();
            // Adds unit display data to the product rows for an incoming (In) order before
            // binding.
            m_UnitOpera.ExtendProdUnit(ProdUnitOrderType.In, Prod, m_UnitColumn);

            m_ViewFrom.GetListView("ProdList").SetData(Prod);
            // The detail view takes a list, so the single master record is wrapped in a
            // one-element vmap.
            m_ViewFrom.SetDetailSource("PurcInfo", new vmap() { m_ArriveHandle.GetMasterInfo().GetValue() });
            // Apply stays disabled until the document has been saved once. After a save m_Type is
            // Edit, so later refreshes such as a split leave it enabled.
            if (m_Type != HandleType.Edit)
            {
                m_MenuBind.SetMenuEnabled("Apply", false);
            }
        }

        // 保存单据
        private void OnSaveData(String Kay)
        {
            // Menu values, including DepNo, are copied into the master before verification, so a
            // warehouse change is both checked and saved.
            m_ArriveHandle.SetMasterInfo(m_MenuBind.GetMenuValue());
            String Error;
            if (!m_ArriveHandle.VerifOrder(out Error))
            {
                ToastView.Show(this, Error);
                return;
            }
            // The wait view is hidden on both outcomes before any message is shown.
            WaitView.Show(this);
            if (!m_ArriveHandle.SaveOrder())
            {
                WaitView.Hide();
                MessageView.Error("保存失败！");
            }
            else
            {
                WaitView.Hide();
                // Switching to Edit with the stored SID lets printing use this document and keeps
                // Apply enabled on later refreshes.
                m_Type = HandleType.Edit;
                m_SID = m_ArriveHandle.GetMasterInfo().SID;
                m_MenuBind.SetMenuEnabled("Apply", true);
                ToastView.Show(this, "保存成功!");
            }
        }

        // 确认单据
        private void OnApplyData(String Kay)
        {
            String Error;
            // Verification errors are shown as a toast, and nothing is confirmed.
            if (!m_ArriveHandle.VerifConfirm(out Error))
            {
                ToastView.Show(this, Error);
                return;
            }

            if (!m_ArriveHandle.ConfirmOrder())
            {
                ToastView.Show(this, "确认失败!");
            }
            else
            {
                // After confirmation both Save and Apply are disabled; if confirmation fails, both
                // stay as they were.
                m_MenuBind.SetMenuEnabled("Save", false);
                m_MenuBind.SetMenuEnabled("Apply", false);
                ToastView.Show(this, "确认成功!");
            }
        }

        //*************************************
        // IPrintReportData 报表接口
        //*************************************

        ReportSource IPrintReportData.GetSource()
        {
            // For new documents m_SID is empty until saved, so printing returns null without
            // asking for locations.
            if (m_SID.IsNullOrEmpty())
            {
                ToastView.Show(this, "请先保存单据!");
                return null;
            }

            FormViewSelect dialog = new FormViewSelect("商品库位选择");
            smap MapView = new smap("LocatNo", "库位编号", "LocatName", "库位名称", "", "", "", "");

            // The user picks storage locations from those of the document's products; cancelling
            // returns null.
            dialog.init(MapView, m_ArriveHandle.GetProdLocat().ToVmap());
            if (!dialog.ShowWind()) return null;
            // Collects the LocatNo values of all checked rows.
            vstring LocatNo = dialog.GetCheckData().Tovstring("LocatNo");

            // 查询报表
            PurcArriveQuery Query = new PurcArriveQuery(m_Connect);
            // The wait view is disposed when the using block exits, including on the return.
            using (new WaitView(this))
            {
                return Query.GetLocatReport(m_SID, LocatNo);
            }
        }
    }
}
