/*
 * Lists the price inquiries recorded for one purchase plan, one row per supplier inquiry, and
 * shows the selected inquiry's quoted prices in a side panel. Show builds the menu, the form, the
 * columns and the detail view, then loads rows by the plan's SID. Add and Edit open
 * PurcInquiryEdit for the same plan, and Edit also passes the selected row's SID. The list here is
 * loaded only once, in Show.
 */
using System;
using System.Collections.Generic;

using ModuBase;
using ModuHandleBase;
using ModuHandlePurc;
using ModuViewForm;
using ModuViewBind;
using ModuControl;
using ModuServiceView;

namespace ModuServiceViewPurc
{
    /// <summary>
    /// 询价记录
    /// </summary>
    class PurcInquiryList : BaseView
    {
        private MenuBind m_MenuBind;
        private ListViewData m_ListView;
        private FormSimpList m_ViewFrom;

        private PurcSuppOpera m_SuppOpera;
        private PurcInquiryOrder m_InquiryOrder;
        private PurcPlanMasterMeta m_PlanInfo;        // 计划信息

        /// <summary>
        /// 构建函数
        /// </summary>
        /// <param name="Info"></param>
        public PurcInquiryList(PurcPlanMasterMeta Info)
        {
            m_PlanInfo = Info;
        }

        // 显示
        public override void Show()
        {
            // The menu must exist before the form, which is initialised with it, and the list view
            // is available only after Init.
            InitMenu();

            m_ViewFrom = new FormSimpList("询价记录");
            m_ViewFrom.Init(m_MenuBind);
            m_ListView = m_ViewFrom.GetListView();

            InitBind();
            InitRight();
            ReadData();

            AddChildForm(m_ViewFrom);
        }

        // 初始化菜单
        private void InitMenu()
        {
            MenuBind Menu = new MenuBind();
            MenuBind.MenuGroup menu_edit = Menu.AddMenuGroup("编辑");
            menu_edit.AddItem("添加", "Add", MenuBind.MenuImg.Add, OnAddData);
            menu_edit.AddItem("修改", "Edit", MenuBind.MenuImg.Query, OnEditData);

            m_MenuBind = Menu;
        }

        // 初始化界面
        private void InitBind()
        {
            m_SuppOpera = new PurcSuppOpera(m_Connect);
            m_InquiryOrder = new PurcInquiryOrder(m_Connect);

            m_ListView.InstColumn(new smap("SuppNo", "供应商", "ContactName", "联系人", 
                                            "ContactMobile", "联系电话", 
                                            "DiscountInfo", "优惠信息", "OptTime", "询价时间"));
            // SuppNo cells are shown through the supplier map instead of the raw number.
            m_ListView.Source.SetColumnDisplay("SuppNo", m_SuppOpera.SuppInfo.GetMap());
            m_ListView.Edit.AddButton(ColumnButtonType.Edit, OnListViewButtonClick);
            // Selecting a row loads that inquiry's detail lines into the PriceList panel.
            m_ListView.SetCallRowSelect(OnListSuppSelect);
        }

        // 初始化详细界面
        private void InitRight()
        {
            ViewBind View = new ViewBind();
            View.AddField(new FieldListView("PriceList", OnListViewPriceCreate));

            m_ViewFrom.SetDetailView("询价记录", View);
            m_ViewFrom.SetRightWidth(400);
        }

        private void OnListViewPriceCreate(String kay, ListViewData ListView)
        {
            ListView.InstColumn(new smap("ProdName", "商品名称", 
                                    "ProdUnit", "单位", 
                                    "NewPrice", "采购报价", "MinNum", "最小采购数"));
        }

        // 读取数据
        private void ReadData()
        {
            // Query is keyed on the plan SID received at construction.
            PurcInquiryMasterList List = m_InquiryOrder.QueryInquiryList(m_PlanInfo.SID);
            m_ListView.SetData(List.ToVmap());
        }

        // 列表选择
        private void OnListSuppSelect(smap Info)
        {
            String SID = Info["SID"];
            vmap List = m_InquiryOrder.GetOrderDetail(SID).ToVmap();
            m_ViewFrom.SetDetailSource("PriceList", List);
        }

        // 新上报
        private void OnAddData(String Kay)
        {
            ShowForm(new PurcInquiryEdit(m_PlanInfo));
        }

        // 修改
        private void OnEditData(String Kay)
        {
            String SID = m_ListView.GetSelected("SID");
            // An empty SID means no row is selected, so nothing opens.
            if (SID == "") return;
            ShowForm(new PurcInquiryEdit(m_PlanInfo, SID));
        }

        // 按钮
        private void OnListViewButtonClick(String Kay, smap Info, int Row)
        {
            // Ignores the clicked row's Info and Row and edits the currently selected row through
            // the same path as the menu item.
            OnEditData("Edit");
        }
    }
}
