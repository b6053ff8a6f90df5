/*
 * Builds the inquiry-detail window for a purchase plan. In add mode it starts a new inquiry from
 * the plan's detail rows; in edit mode it reloads a saved inquiry by its SID. Show runs InitData,
 * InitBind and InitMenu, then creates the form and calls ReadData. That order matters because
 * binding needs the operation objects and the plan detail, and ReadData writes into the form. In
 * add mode, choosing a supplier fills the product list with the plan rows that supplier carries.
 * Saving copies the form and the list back into the master record and stores both through the
 * inquiry order object.
 */
using System.Linq;
using ModuServiceView;
using ModuViewBind;
using ModuViewForm;
using ModuServiceControl;
using ModuControl;
using ModuBase;
using ModuViewBox;
using ModuHandlePurc;
using ModuHandleBase;

namespace ModuServiceViewPurc
{
    class PurcInquiryEdit : BaseView
    {
      

        /// <summary>
        /// The constructor that is used fixes the mode: the one-argument overload gives Add, and
        /// the one taking SID gives Edit.
        /// </summary>
        enum HandleType { Add = 0, Edit = 1 };
        HandleType m_Type;

        private ViewBind m_ViewBind;         //界面绑定
        private MenuBind m_MenuBind;        //菜单绑定

        private FormSimpHandle m_ViewFrom;      //窗口

        private PurcSuppOpera        m_SuppOpera;
        private PurcPlanOrder        m_PlanOrder;
        private PurcInquiryOrder     m_InquiryOrder;
        private ProdUnitOpera        m_UnitOpera;
        private ProdUnitColumn       m_UnitColumn;

        private PurcPlanMasterMeta   m_PlanInfo;
        /// <summary>
        /// Loaded only in Add mode. It feeds the supplier lookup and the supplier-change filter,
        /// and both of those are bound only in that mode.
        /// </summary>
        private PurcPlanDetailList   m_PlanDetail;

        /// <summary>
        /// Empty in add mode. In edit mode it keys both the master read and the detail read.
        /// </summary>
        private string               m_SID = "";
        private PurcInquiryMasterMeta  m_MasterInfo;




        public PurcInquiryEdit(PurcPlanMasterMeta  Info)
        {
            m_Type = HandleType.Add;
            m_PlanInfo = Info;
        }

        public PurcInquiryEdit(PurcPlanMasterMeta  Info,string  SID)
        {
            m_Type = HandleType.Edit;
            m_PlanInfo = Info;
            m_SID = SID;
        }

        public override void Show()
        {
            // InitData must come first, because InitBind reads m_SuppOpera and, in add mode,
            // m_PlanDetail.
            InitData();

            InitBind();
            InitMenu();

            // The form must exist before ReadData, which writes the master fields and the product
            // rows into it.
            m_ViewFrom = new FormSimpHandle("询价明细");
            m_ViewFrom.Init(m_ViewBind, m_MenuBind);
            ReadData();

            AddChildForm(m_ViewFrom);
        }

  

        private void InitMenu()
        {
            MenuBind nMenuBind = new MenuBind();

            MenuBind.MenuGroup nGroup = nMenuBind.AddMenuGroup("编辑");           
            nGroup.AddItem("保存", "Save", MenuBind.MenuImg.XL, OnSaveData);
            m_MenuBind = nMenuBind;
        }


        private  void  InitData() 
        {
            m_SuppOpera   = new PurcSuppOpera(m_Connect);
            m_PlanOrder   = new PurcPlanOrder(m_Connect);
            m_InquiryOrder = new PurcInquiryOrder(m_Connect);
            m_UnitOpera   = new ProdUnitOpera(m_Connect);
            // The same column list goes to the unit popup in the product list and to
            // RestoreProdUnit when saving, so both work on PurcQty and MinNum.
            m_UnitColumn  = new ProdUnitColumn("PurcQty,MinNum");

           if (m_Type == HandleType.Add)
            {
               m_PlanDetail = m_PlanOrder.GetOrderDetail<PurcPlanDetailList>(m_PlanInfo.SID);

               // A fresh master record is linked to the plan by copying its SID, purchase number
               // and shop number. The supplier stays unset until one is chosen.
               m_MasterInfo = m_InquiryOrder.NewMasterMeta();

               m_MasterInfo.PlanSID = m_PlanInfo.SID;
               m_MasterInfo.PurcNo  = m_PlanInfo.PurcNo;
               m_MasterInfo.ShopNo  = m_PlanInfo.ShopNo;


            }
           else
           {
               m_MasterInfo = m_InquiryOrder.GetOrderInfo(m_SID);
           }

        }

         private  void InitBind()
        {
          
           ViewBind nViewBind =new  ViewBind(); 

           //订单信息    
           ViewBind nMainView = new ViewBind("基本信息");
           // Edit mode shows the supplier through a field mapped from SuppInfo. Add mode offers a
           // lookup limited to the suppliers from GetSuppList, with OnSuppChanged as its change
           // handler.
           if (m_Type == HandleType.Edit)
           {
               nMainView.AddField(new FieldEdit("供应商", "SuppNo", m_SuppOpera.SuppInfo.GetMap()));
           }
           else
           {
               nMainView.AddField(new FieldComboLook("供应商", "SuppNo", new PurcSuppLookUp(GetSuppList()), OnSuppChanged));
           }
           nMainView.AddField(new FieldEdit("联系人", "ContactName", FieldEdit.TextType.InputText),
                              new FieldEdit("联系电话", "ContactMobile", FieldEdit.TextType.InputText));
           nMainView.AddField(new FieldEdit("运费", "Freight", FieldEdit.TextType.InputText),
                              new FieldEdit("税率", "TaxRate", FieldEdit.TextType.InputText));
           nMainView.AddField(new FieldMemo("付款信息", "PayInfo"));
           nMainView.AddField(new FieldMemo("优惠信息", "DiscountInfo"));
           nMainView.AddField(new FieldMemo("备注信息", "RemarkInfo"));

           //单据明细
           ViewBind nDetailView = new ViewBind("商品信息");
           nDetailView.AddField(new FieldListView("ProdList", OnListViewProdCreate));

           nViewBind.AddTabbedField(nMainView, nDetailView);
                
           m_ViewBind = nViewBind;
        }

        /// <summary>
        /// Collects every ProdNo from the plan detail and asks for the suppliers that have supplied
        /// any of them.
        /// </summary>
        private PurcSuppList GetSuppList()
        {
            //获取所有采购商品的列表
            vstring  nProdSource = m_PlanDetail.Tovstring(s => s.ProdNo);
            //获取供应过这些商品的列表
            return m_SuppOpera.GetProdSuppList(nProdSource);

        }

        /// <summary>
        /// Only the unit, quoted price and minimum quantity cells are editable. The unit cell uses
        /// a popup tied to m_UnitColumn.
        /// </summary>
        private void OnListViewProdCreate(string kay, ListViewData ListView)
        {
            ListView.InstColumn(new smap("ProdNo", "商品编号",
                                "ProdName", "商品名称",
                                "ProdUnit", "单位",
                                "Price", "上次进货价",
                                "PurcQty", "采购数",
                                "NewPrice", "采购报价",
                                "MinNum", "最小采购数"));

            ListView.Edit.SetComboBox("ProdUnit", new UnitListPopup(ListView, m_Connect, m_UnitColumn));
            ListView.Edit.SetEdit("NewPrice");
            ListView.Edit.SetEdit("MinNum");

        }

        /// <summary>
        /// Fills the supplier's main fields into the form and replaces the product list with the
        /// plan rows whose ProdNo the supplier carries. For example, a plan with products A, B and
        /// C and a supplier carrying B, C and D leaves rows B and C.
        /// </summary>
        private void OnSuppChanged(FieldEvent e, string Value)
        {
            PurcSuppMeta nSupp = m_SuppOpera.SuppInfo.GetInfo(Value);
            //获取供应商商品列表
            PurcSuppProdList nProdList = m_SuppOpera.GetSuppProdList(Value);

            //转换成map
            smap nSuppProd = nProdList.Tosmap(s => s.ProdNo, s => s.ProdNo);
            //通过map快速判断包含关系
            BaseMetaList<PurcPlanDetailMeta> nPlanDetail = m_PlanDetail.Where(s => nSuppProd.find(s.ProdNo));
            

            //设置供应商主信息
            m_ViewFrom.SetData(nSupp.GetValue());

            //设置要采购的商品
            m_ViewFrom.SetFieldSource("ProdList", nPlanDetail.ToVmap());

        }

        /// <summary>
        /// In add mode the product list stays empty here and is filled once a supplier is picked.
        /// </summary>
        private void ReadData()
        {
            if (m_Type == HandleType.Edit)
            {
                BaseMetaList<PurcInquiryDetailMeta> nDetail = m_InquiryOrder.GetOrderDetail(m_SID);
                 m_ViewFrom.SetFieldSource("ProdList",nDetail.ToVmap());
            }
             m_ViewFrom.SetData(m_MasterInfo.GetValue());
        }

        private bool VerifOrder()
        {

            // Fails when no supplier is set, and gives back whatever ToastView.Show returns.
            if (m_MasterInfo.SuppNo == "")
            {
                return ToastView.Show(this, "请先选择一个供应商");
            }
            return true;
        }

        private void OnSaveData(string Kay)
        {
            // Form values are copied into the master record before the check, because VerifOrder
            // reads SuppNo from that record.
            m_MasterInfo.SetValue(m_ViewFrom.GetData());
            vmap nDetinfo = m_ViewFrom.GetListView("ProdList").GetData();
            // Rows pass through RestoreProdUnit with the shared column list before they are
            // wrapped into the detail list that is saved.
            m_UnitOpera.RestoreProdUnit(nDetinfo, m_UnitColumn);

            PurcInquiryDetailList nDetail = new PurcInquiryDetailList(nDetinfo);

            if (!VerifOrder()) return;

            // The wait view is hidden on both outcomes before the error or success message
            // appears.
            WaitView.Show(this);
            if (!m_InquiryOrder.SaveOrder(m_MasterInfo, nDetail))
            {
                WaitView.Hide();
                MessageView.Error("保存失败！");
            }
            else
            {
                WaitView.Hide();
                ToastView.Show(this, "保存成功!");
            }
        }

       


    }
}
