/*
 * Edits one purchase plan, either a new one or the one named by an SID, in a form with a product
 * tab, a supplier tab and a price-history pane. Show builds the helpers, bindings and menu, then
 * the form, and loads stored data only in Edit mode. m_PlanHandle holds the working plan. Each
 * product cell edit and row delete is written into it at once, and UpViewData repaints the menu
 * and both lists from it after a load, import or product add. Saving commits the grid editor,
 * copies the menu values into the plan's master info, verifies the plan and stores it.
 */
using ModuBase;
using ModuBind;
using ModuControl;
using ModuHandleAudit;
using ModuHandleBase;
using ModuHandlePurc;
using ModuServiceControl;
using ModuServiceView;
using ModuViewBind;
using ModuViewBox;
using ModuViewForm;

namespace ModuServiceViewPurc
{
    class PurcPlanEdit : BaseView
    {
        /// <summary>
        /// The parameterless constructor picks Add and the SID constructor picks Edit, and Show
        /// loads stored data only for Edit.
        /// </summary>
        public enum HandleType : int
        {
            Add,
            Edit,
        }

        /// <summary>
        /// Stays empty in Add mode and is read only by InitEdit.
        /// </summary>
        private string m_SID = "";
        private HandleType m_Type;
        private ViewBind m_ViewBind;
        private MenuBind m_MenuBind;
        /// <summary>
        /// Created in Show, so each list and menu handler below depends on Show having run first.
        /// </summary>
        private FormSimpHandle m_ViewFrom;

        private ShopOpera m_ShopOpera;
        private PurcSuppOpera m_SuppOpera;
        /// <summary>
        /// Holds the plan being edited, and both lists are repainted from its data.
        /// </summary>
        private PurcPlanHandle m_PlanHandle;
        private ProdUnitOpera m_UnitOpera;
        /// <summary>
        /// Names the quantity columns of the product list that pass through unit conversion and
        /// restore.
        /// </summary>
        private ProdUnitColumn m_UnitColumn;

        public PurcPlanEdit()
        {
            m_Type = HandleType.Add;
        }

        public PurcPlanEdit(string SID)
        {
            m_Type = HandleType.Edit;
            m_SID = SID;
        }

        public override void Show()
        {
            InitBind();
            // InitMenu has to follow InitBind because it calls m_ShopOpera.GetShopMap, and
            // InitBind creates m_ShopOpera.
            InitMenu();

            m_ViewFrom = new FormSimpHandle("采购计划编辑");
            m_ViewFrom.Init(m_ViewBind, m_MenuBind);

            // InitRight attaches its pane to m_ViewFrom, so the form must be created first.
            InitRight();
            if (m_Type == HandleType.Edit)
            {
                InitEdit(m_SID);
            }

            AddChildForm(m_ViewFrom);
        }

        private void InitMenu()
        {
            MenuBind MenuBind = new MenuBind();
            MenuBind.MenuGroup MenuGroup = MenuBind.AddMenuGroup("编辑");
            MenuGroup.AddItem("导入单据", "ImportProd", MenuBind.MenuImg.Go, OnImport);
            MenuGroup.AddItem("添加商品", "AddProd", MenuBind.MenuImg.Add, OnAddProd);
            MenuGroup.AddItem("保存", "Save", MenuBind.MenuImg.Accept, OnSaveData);

            MenuGroup = MenuBind.AddMenuGroup("采购信息");
            // The menu keys ShopNo, PurcTime and OptNote form the menu value that UpViewData fills
            // from the plan's master info and OnSaveData copies back into it.
            MenuGroup.AddComboBox("采购门店", "ShopNo", m_ShopOpera.GetShopMap(ShopType.Store));
            MenuGroup.AddDate("采购时间", "PurcTime");
            // The item keys Add and List reach OnInquiry as its Kay argument.
            MenuGroup.AddListItem("询价记录", "Inquiry", new smap { { "Add", "添加" }, { "List", "查看" } }, MenuBind.MenuImg.SwitchStyle, OnInquiry);

            MenuGroup = MenuBind.AddMenuGroup("单据备注");
            MenuGroup.AddMemo("", "OptNote");

            m_MenuBind = MenuBind;
        }

        private void InitBind()
        {
            m_ShopOpera = new ShopOpera(m_Connect);
            m_SuppOpera = new PurcSuppOpera(m_Connect);
            m_PlanHandle = new PurcPlanHandle(m_Connect);
            m_UnitOpera = new ProdUnitOpera(m_Connect);
            m_UnitColumn = new ProdUnitColumn("StockQty,NeedQty,PurcQty");

            ViewBind ViewBind = new ViewBind();
            ViewBind ProdBind = new ViewBind("采购列表");
            ProdBind.AddField(new FieldListView("ProdList", OnListViewProdCreate));

            ViewBind SuppBind = new ViewBind("供应商");
            SuppBind.AddField(new FieldListView("SuppList", OnListViewSuppCreate));
            // The supplier tab reloads its data each time it is selected, so it reflects edits
            // made on the product tab in the meantime.
            SuppBind.SetTabPageSelectedCall(OnSuppTabPage);

            ViewBind.AddTabbedField(ProdBind, SuppBind);

            m_ViewBind = ViewBind;
        }

        private void InitRight()
        {
            ViewBind ViewBind = new ViewBind();
            ViewBind.AddField(new FieldListView("PriceList", OnListViewPriceCreate));

            m_ViewFrom.SetDetailView("历史价格", ViewBind);
            m_ViewFrom.SetRightWidth(400);
        }

        /// <summary>
        /// Sets up the product grid, and every cell edit in it goes to OnListProdChanged.
        /// </summary>
        private void OnListViewProdCreate(string kay, ListViewData ListView)
        {
            smap SuppSearchMap = m_SuppOpera.GetSuppSearchColumn();
            ListView.InstColumn(new smap
            {
                { "ProdNo", "商品编号" },
                { "ProdName", "商品名称" },
                { "ProdUnit", "单位" },
                { "UnitFormat", "商品规格" },
                { "Price", "采购价" },
                { "SuppNo", "供应商" },
                { "StockQty", "当前库存" },
                { "NeedQty", "要货数" },
                { "PurcQty", "采购数" },
                { "PurcAmt", "采购金额" },
            });

            // The SuppNo editor asks OnListViewSuppNo for each row's choices, while
            // SetColumnDisplay shows supplier names in place of their numbers.
            ListView.Edit.SetSearchLookUpEdit("SuppNo", SuppSearchMap, OnListViewSuppNo);
            ListView.Source.SetColumnDisplay("SuppNo", m_SuppOpera.SuppInfo.GetMap());

            ListView.Format.SetFormat("Price", ColumnDataType.RmbPrice);
            ListView.Format.SetFormat("PurcQty", ColumnDataType.IntQty);
            ListView.Footer.SetFooterSum("PurcAmt", "StockQty,NeedQty,PurcQty");
            // The ProdName footer shows a weight total computed by ProdWeightWidget from the
            // PurcQty column.
            ListView.Footer.SetCustomSum("ProdName", new ProdWeightWidget(m_Connect, m_UnitColumn, "PurcQty"));
            ListView.Edit.SetEdit("Price");
            ListView.Edit.SetComboBox("ProdUnit", new UnitListPopup(ListView, m_Connect, m_UnitColumn));
            ListView.Edit.SetPopupContainer("PurcQty", new UnitQtyPopup(m_Connect));
            ListView.Edit.SetCallChanged(OnListProdChanged);
            ListView.Edit.AddButton(ColumnButtonType.Delete, OnListViewProdDell);

            ListView.SetCallRowSelect(OnListProdSelect);
        }

        private void OnListViewSuppCreate(string kay, ListViewData ListView)
        {
            ListView.InstColumn(new smap
            {
                { "SuppNo", "供应商编号" },
                { "SuppName", "供应商名称" },
                { "PurcSum", "采购金额" },
            });

            ListView.Footer.SetFooterSum("PurcSum");
        }

        private void OnListViewPriceCreate(string kay, ListViewData ListView)
        {
            ListView.InstColumn(new smap
            {
                { "SuppNo", "供应商" },
                { "Price", "采购价" },
                { "PurcQty", "采购数" },
                { "OptTime", "时间" },
            });

            ListView.Source.SetColumnDisplay("SuppNo", m_SuppOpera.SuppInfo.GetMap());
        }

        /// <summary>
        /// Returns an empty set when the row is missing or has no product number, and otherwise the
        /// suppliers listed for that product.
        /// </summary>
        private vmap OnListViewSuppNo(string Kay, smap Info)
        {
            if (Info == null) return new vmap();
            if (Info["ProdNo"] == "") return new vmap();

            return m_SuppOpera.GetProdSuppList(Info["ProdNo"]).ToVmap();
        }

        /// <summary>
        /// The product is removed from the plan before its grid row, so the plan and the grid stay
        /// in step.
        /// </summary>
        private void OnListViewProdDell(string Kay, smap Info, int RowHandle)
        {
            m_PlanHandle.DellPurcProd(Info["ProdNo"]);
            m_ViewFrom.GetListView("ProdList").Source.DelRowData(RowHandle);
        }

        private void OnSuppTabPage(LayoutBind Bind)
        {
            m_ViewFrom.GetListView("SuppList").SetData(m_PlanHandle.GetListSuppData());
        }

        /// <summary>
        /// On row selection the product's price history is loaded and its PurcQty column is
        /// converted for the row's unit type, then shown in the right pane.
        /// </summary>
        private void OnListProdSelect(smap Info)
        {
            string ProdNo = Info["ProdNo"];
            vmap PriceData = m_PlanHandle.GetListPriceData(ProdNo);
            ProdUnitType UnitType = m_UnitOpera.GetUnitType(ProdNo, Info);
            m_UnitOpera.ExtendProdUnit(UnitType, ProdNo, PriceData, new ProdUnitColumn("PurcQty"));

            m_ViewFrom.SetDetailSource("PriceList", PriceData);
        }

        /// <summary>
        /// Stores the edited cell into the plan according to its key, then recomputes the row
        /// amount whatever the key was.
        /// </summary>
        private void OnListProdChanged(string Kay, smap Info, int Row, ListViewData View)
        {
            string ProdNo = Info["ProdNo"];
            if (Kay == "PurcQty")
            {
                // RestoreProdUnit runs on Info before PurcQty is read, so the plan receives the
                // value from after that step, not the raw cell text.
                m_UnitOpera.RestoreProdUnit(Info, m_UnitColumn);
                m_PlanHandle.SetPurcQty(ProdNo, Info["PurcQty"].ToDouble());
            }
            else if (Kay == "SuppNo")
            {
                string SuppNo = Info["SuppNo"];
                m_PlanHandle.SetSuppNo(ProdNo, SuppNo);

                // A supplier change looks up that supplier's price for the product, stores it in
                // the plan, and writes it back to the row through UnitInfo.GetPrice for the row's
                // unit type.
                double Price = m_SuppOpera.GetProdSuppPrice(ProdNo, SuppNo);
                m_PlanHandle.SetPurcPrice(ProdNo, Price);
                ProdUnitType UnitType = m_UnitOpera.GetUnitType(ProdNo, Info);

                ProdUnitMeta UnitInfo = m_UnitOpera.GetUnitInfo(ProdNo);
                UnitInfo.SetPrice(Price);

                m_ViewFrom.GetListView("ProdList").SetRowData(Row, new smap { { "Price", UnitInfo.GetPrice(UnitType).ToStr() } });
            }
            else if (Kay == "Price")
            {
                m_UnitOpera.RestoreProdUnit(Info, m_UnitColumn);
                m_PlanHandle.SetPurcPrice(ProdNo, Info["Price"].ToDouble());
            }

            // The amount is taken from the grid's current Price and PurcQty, for example 2.5 times
            // 4 gives 10, and is stored in both the row and the plan.
            string Price2 = View.GetRowData(Row, "Price");
            string Qty = View.GetRowData(Row, "PurcQty");
            double PurcAmt = Price2.ToDouble() * Qty.ToDouble();

            View.SetRowData(Row, "PurcAmt", PurcAmt.ToStr());
            m_PlanHandle.SetPurcAmt(ProdNo, PurcAmt);
        }

        /// <summary>
        /// Repaints the menu, the supplier list and the product list from the plan. Product rows
        /// get their UnitFormat column and unit conversion before they are set.
        /// </summary>
        private void UpViewData()
        {
            m_MenuBind.SetMenuValue(m_PlanHandle.GetMasterInfo().GetValue());
            m_ViewFrom.GetListView("SuppList").SetData(m_PlanHandle.GetListSuppData());

            vmap ProdData = m_PlanHandle.GetListProdData();
            m_UnitOpera.ExtendUnitFormat(ProdData, "UnitFormat", "ProdNo");
            m_UnitOpera.ExtendProdUnit(ProdUnitOrderType.Purc, ProdData, m_UnitColumn);

            m_ViewFrom.GetListView("ProdList").SetData(ProdData);
        }

        private bool InitEdit(string SID)
        {
            // Loads the stored plan into the handle, and UpViewData then shows it.
            m_PlanHandle.ReadData(SID);
            UpViewData();
            return true;
        }

        private void OnImport(string Kay)
        {
            PurcImportView ImportView = new PurcImportView();
            // A cancelled import dialog leaves the plan unchanged.
            if (!ImportView.Show(this)) return;

            m_PlanHandle.ImportData(ImportView.GetShopNo(), ImportView.GetSuppNo(), ImportView.GetMasterList());
            UpViewData();
        }

        private void OnAddProd(string Kay)
        {
            PurcPlanMasterMeta MasterInfo = m_PlanHandle.GetMasterInfo();
            // Adding products needs a shop number in the master info, and the message asks for a
            // document to be imported first.
            if (sys.IsNullOrEmpty(MasterInfo.ShopNo))
            {
                ToastView.Show(this, "请先导入单据");
                return;
            }

            PurcImportAdd AddView = new PurcImportAdd(MasterInfo.GetValue());
            if (!AddView.Show(this)) return;

            m_PlanHandle.AddManuaProd(AddView.GetMasterList());
            UpViewData();
        }

        /// <summary>
        /// Add opens a new inquiry and List opens the inquiry list, both for the current master
        /// info. Any other key does nothing.
        /// </summary>
        private void OnInquiry(string Kay)
        {
            if (Kay == "Add")
            {
                ShowForm(new PurcInquiryEdit(m_PlanHandle.GetMasterInfo()));
            }
            else if (Kay == "List")
            {
                ShowForm(new PurcInquiryList(m_PlanHandle.GetMasterInfo()));
            }
        }

        private void OnSaveData(string Kay)
        {
            // Commits any cell that is still being edited so its value reaches the grid before the
            // master info is copied and the plan is verified.
            m_ViewFrom.GetListView("ProdList").Edit.PostEditor();
            m_PlanHandle.SetMasterInfo(m_MenuBind.GetMenuValue());

            string Name;
            // When verification fails, Name holds the message shown to the user and nothing is
            // saved.
            if (!m_PlanHandle.VerifOrder(out Name))
            {
                ToastView.Show(this, Name);
                return;
            }

            // The wait view is hidden on both the failure and success paths.
            WaitView.Show(this);
            if (!m_PlanHandle.SaveOrder())
            {
                WaitView.Hide();
                MessageView.Error("保存失败！");
                return;
            }

            WaitView.Hide();
            ToastView.Show(this, "保存成功!");
        }
    }
}
