/*
 * Edits a purchase return order in one of three modes. Add starts from a stock-in master and
 * copies its shop, depot, supplier, plan and order keys and its details. Edit loads a stored order
 * by SID. Manua builds the details from a source master and asks for an outgoing depot. Show runs
 * InitData, then InitMenu, then builds the form, the grid columns and the rows. Saving rebuilds
 * the detail list from the grid and stores it, which enables Apply. Apply confirms the saved order
 * by its SID and then disables both commands.
 */
using ModuBase;
using ModuControl;
using ModuHandleBase;
using ModuHandlePurc;
using ModuHandleTrack;
using ModuServiceControl;
using ModuServiceView;
using ModuViewBind;
using ModuViewBox;
using ModuViewForm;

namespace ModuServiceViewPurc
{
    class PurcReturnEdit : BaseView
    {
        /// <summary>
        /// Each constructor sets one mode, and InitData, InitMenu, UpViewData and OnSaveData branch
        /// on it.
        /// </summary>
        private enum HandleType : int
        {
            Add,
            Edit,
            Manua,
        }

        private string m_SID = "";
        private HandleType m_Type;
        private MenuBind m_MenuBind;
        private FormSimpList m_ViewFrom;
        private ListViewData m_ListView;

        private ShopOpera m_ShopOpera;
        private PurcSuppOrder m_SuppOrder;
        private PurcReturnOrder m_OrderOpera;
        private ProdUnitOpera m_UnitOpera;
        private ProdUnitColumn m_UnitColumn;
        private TrackOprea m_TrackOprea;

        /// <summary>
        /// Read only in Add mode, as the source of the new order's header and details.
        /// </summary>
        private PurcStorMasterMeta m_StorMaster;

        /// <summary>
        /// The detail rows that UpViewData shows. Saving reads the grid back rather than this list.
        /// </summary>
        private PurcStorDetailList m_StorDetail;
        private PurcStorMasterMeta m_MasterInfo;

        /// <summary>
        /// Used only in Manua mode, together with m_SourceSuppNo, to build the header and detail
        /// rows.
        /// </summary>
        private PurcSourceMasterMeta m_SourceInfo;
        private string m_SourceSuppNo;

        public PurcReturnEdit(PurcStorMasterMeta Master)
        {
            m_StorMaster = Master;
            m_Type = HandleType.Add;
        }

        public PurcReturnEdit(string SuppNo, PurcSourceMasterMeta Source)
        {
            m_Type = HandleType.Manua;
            m_SourceInfo = Source;
            m_SourceSuppNo = SuppNo;
        }

        public PurcReturnEdit(string SID)
        {
            m_Type = HandleType.Edit;
            m_SID = SID;
        }

        public override void Show()
        {
            // InitData must precede InitMenu because the Manua depot list needs both m_ShopOpera
            // and m_MasterInfo.ShopNo.
            InitData();
            InitMenu();

            m_ViewFrom = new FormSimpList("采购退货编辑");
            m_ViewFrom.Init(m_MenuBind);
            // The grid comes from the form, so InitBind and UpViewData can only run after Init.
            m_ListView = m_ViewFrom.GetListView();
            InitBind();
            UpViewData();

            AddChildForm(m_ViewFrom);
        }

        private void InitMenu()
        {
            MenuBind MenuBind = new MenuBind();
            MenuBind.MenuGroup MenuGroup = MenuBind.AddMenuGroup("编辑");
            MenuGroup.AddItem("保存", "Save", MenuBind.MenuImg.Save, OnSaveData);
            MenuGroup.AddItem("确认退货", "Apply", MenuBind.MenuImg.Accept, OnApplyData);

            if (m_Type == HandleType.Manua)
            {
                MenuGroup = MenuBind.AddMenuGroup("出库信息");
                // Only Manua asks for a depot, because the other modes take DepNo from the
                // stock-in master or the stored order.
                MenuGroup.AddComboBox("出库仓库", "DepNo", m_ShopOpera.GetShopDepMap(m_MasterInfo.ShopNo));
            }

            MenuGroup = MenuBind.AddMenuGroup("单据备注");
            MenuGroup.AddMemo("", "OptNote");

            m_MenuBind = MenuBind;
        }

        private void InitData()
        {
            m_ShopOpera = new ShopOpera(m_Connect);
            m_SuppOrder = new PurcSuppOrder(m_Connect);
            m_OrderOpera = new PurcReturnOrder(m_Connect);
            m_UnitOpera = new ProdUnitOpera(m_Connect);
            // Only the Qty column goes through unit conversion and restore.
            m_UnitColumn = new ProdUnitColumn("Qty");
            m_TrackOprea = new TrackOprea(m_Connect);

            if (m_Type == HandleType.Add)
            {
                m_MasterInfo = m_OrderOpera.NewMasterMeta();
                m_MasterInfo.ShopNo = m_StorMaster.ShopNo;
                m_MasterInfo.DepNo = m_StorMaster.DepNo;
                m_MasterInfo.SuppNo = m_StorMaster.SuppNo;
                m_MasterInfo.PlanSID = m_StorMaster.PlanSID;
                m_MasterInfo.OrderSID = m_StorMaster.OrderSID;

                m_StorDetail = m_OrderOpera.NewDetailList(m_StorMaster);
            }
            else if (m_Type == HandleType.Edit)
            {
                m_MasterInfo = m_OrderOpera.GetReOrderInfo(m_SID);
                m_StorDetail = m_OrderOpera.GetReOrderDetail(m_SID);
            }
            else if (m_Type == HandleType.Manua)
            {
                m_MasterInfo = m_OrderOpera.NewMasterMeta();
                m_MasterInfo.ShopNo = m_SourceInfo.ShopNo;
                m_MasterInfo.SuppNo = m_SourceSuppNo;
                m_StorDetail = new PurcStorDetailList();

                int NewPID = 0;
                PurcStorDetailMeta Detail;
                // Source rows are copied in order and numbered from zero, so three source rows get
                // PIDs 0, 1 and 2, and their purchase quantity and amount become the return
                // quantity and amount.
                foreach (PurcSourceDetailMeta Item in m_SourceInfo.DetailList.each())
                {
                    Detail = new PurcStorDetailMeta(Item.GetValue());
                    Detail.PID = (NewPID++).ToStr();
                    Detail.Qty = Item.PurcQty;
                    Detail.Amt = Item.PurcAmt;
                    m_StorDetail.Add(Detail);
                }
            }
        }

        private void InitBind()
        {
            m_ListView.InstColumn(new smap
            {
                { "ProdNo", "商品编号" },
                { "ProdName", "商品名称" },
                { "ProdUnit", "单位" },
                { "Price", "单价" },
                { "Qty", "退货数" },
                { "Amt", "退货金额" },
                { "TrackName", "商品批次" },
                { "Note", "备注" },
            });

            m_ListView.Format.SetFormat("Qty", ColumnDataType.IntQty);
            m_ListView.Format.SetFormat("Amt", ColumnDataType.IntQty);
            m_ListView.Edit.SetComboBox("ProdUnit", new UnitListPopup(m_ListView, m_Connect, m_UnitColumn));
            m_ListView.Edit.SetPopupContainer("Qty", new UnitQtyPopup(m_Connect));
            m_ListView.Edit.SetEdit("Note");
            // Price can be edited only when the order has no plan SID.
            if (sys.IsNullOrEmpty(m_MasterInfo.PlanSID))
            {
                m_ListView.Edit.SetEdit("Price");
            }
            m_ListView.Edit.SetCallChanged(OnListProdChanged);

            m_ListView.Footer.SetFooterSum("Amt", "Qty");
        }

        private void UpViewData()
        {
            vmap WorkData = m_StorDetail.ToVmap();
            m_UnitOpera.ExtendProdUnit(ProdUnitOrderType.Purc, WorkData, m_UnitColumn);
            m_TrackOprea.ExtendTrackInfo(WorkData, "TrackName", "TrackSID");

            m_ListView.SetData(WorkData);
            // Apply starts disabled for new orders and becomes enabled only after a successful
            // save.
            if (m_Type != HandleType.Edit)
            {
                m_MenuBind.SetMenuEnabled("Apply", false);
            }
        }

        /// <summary>
        /// A Qty or Price edit sets Amt to Price times Qty from the row, for example 3.5 times 2
        /// gives 7. Other columns leave Amt as it is.
        /// </summary>
        private void OnListProdChanged(string Kay, smap Info, int Row, ListViewData View)
        {
            if (Kay == "Qty")
            {
                View.SetRowData(Row, "Amt", (Info["Price"].ToDouble() * Info["Qty"].ToDouble()).ToStr());
            }
            else if (Kay == "Price")
            {
                View.SetRowData(Row, "Amt", (Info["Price"].ToDouble() * Info["Qty"].ToDouble()).ToStr());
            }
        }

        private void OnSaveData(string Kay)
        {
            if (m_Type == HandleType.Manua)
            {
                // In Manua mode an empty depot selection stops the save before anything is
                // changed.
                string DepNo = m_MenuBind.GetMenuValue("DepNo");
                if (DepNo == "")
                {
                    ToastView.Show(this, "请先选择一个出库仓库！");
                    return;
                }
                m_MasterInfo.DepNo = DepNo;
            }

            m_MasterInfo.OptNote = m_MenuBind.GetMenuValue("OptNote");

            vmap WorkData = m_ListView.GetData();
            // Grid rows pass through unit restore before they become the detail list that is
            // verified and saved.
            m_UnitOpera.RestoreProdUnit(WorkData, m_UnitColumn);
            PurcStorDetailList WorkList = new PurcStorDetailList(WorkData);

            string Name;
            // When verification fails, Name holds the message shown to the user.
            if (!m_OrderOpera.VerifSave(m_MasterInfo, WorkList, out Name))
            {
                ToastView.Show(this, Name);
                return;
            }

            WaitView.Show(this);
            if (!m_OrderOpera.SaveOrder(m_MasterInfo, WorkList))
            {
                WaitView.Hide();
                MessageView.Error("保存失败！");
                return;
            }

            WaitView.Hide();
            m_MenuBind.SetMenuEnabled("Apply", true);
            ToastView.Show(this, "保存成功!");
        }

        /// <summary>
        /// Confirms the order by m_MasterInfo.SID, after VerifConfirm has approved it.
        /// </summary>
        private void OnApplyData(string Kay)
        {
            string Name;
            if (!m_OrderOpera.VerifConfirm(m_MasterInfo.SID, out Name))
            {
                ToastView.Show(this, Name);
                return;
            }

            if (!m_OrderOpera.ConfirmOrder(m_MasterInfo.SID))
            {
                ToastView.Show(this, "确认失败!");
            }
            else
            {
                // After a successful confirm, both Save and Apply are disabled, so the order can
                // no longer be changed from this form.
                m_MenuBind.SetMenuEnabled("Save", false);
                m_MenuBind.SetMenuEnabled("Apply", false);
                ToastView.Show(this, "确认退货成功!");
            }
        }
    }
}
