/*
 * Dialog for choosing one audited purchase arrival order, filtered by shop, date range and checked
 * suppliers. Show builds the form through InitBind. The query button and every supplier check
 * change rerun OnPurcQuery, which reloads the list. A double-click on a row, or confirming with a
 * row selected, stores that row as m_Master, which the caller reads through GetOrderInfo.
 * GetOrderInfo returns null until one of those happens.
 */
using ModuBase;
using ModuControl;
using ModuViewForm;
using ModuViewBind;
using ModuHandleBase;
using ModuHandleOrder;
using ModuHandlePurc;
using ModuHandleSyem;
using ModuServiceView;
using ModuServiceControl;
using ModuHandleAudit;
using System.Collections.Generic;
using ModuViewBox;

namespace ModuServiceViewPurc
{
    //到货单选择
    class PurcArriveSelectView: BaseBox
    {
        private FormSimpEdit m_ViewFrom;
        private ShopOpera m_ShopOpera;
        private ProdOpera m_ProdOpera;
        private PurcSuppOpera m_SuppOpera;
        private PurcArriveOrder m_ArriveOrder;
        private PurcStorMasterMeta m_Master;
        //界面显示
        protected override bool Show()
        {
            m_ViewFrom = new FormSimpEdit("选择单据");
            //绑定界面
            InitBind();
            m_ViewFrom.SetViewSize(1000, 700);
            m_ViewFrom.SetConfirmtCall(OnConfirm);
            return AddDialog(m_ViewFrom);
        }
        //获取单据
        public PurcStorMasterMeta GetOrderInfo()
        {
            return m_Master;
        }
        //界面绑定
        private void InitBind()
        {
            m_ShopOpera = new ShopOpera(m_Connect);
            m_ProdOpera = new ProdOpera(m_Connect);
            m_SuppOpera = new PurcSuppOpera(m_Connect);
            m_ArriveOrder = new PurcArriveOrder(m_Connect);
            ViewBind Gp = new ViewBind();
            // The shop combo offers only ShopType.Curr shops.
            Gp.AddField(new FieldComboBox("采购门店", "ShopNo", m_ShopOpera.GetShopMap(ShopType.Curr), new FieldComboBox.ItemStyle() { DefaultOne = true })
                , new FieldDate("开单时间", "OptTimeStart"), new FieldDate(" 到", "OptTimeEnd")
                , new FieldButton("查询", "PurcQuery", OnPurcQuery)
                );
            Gp.AddField(new FieldTreeView("PurcSupp", OnSuppTreeCreate)
                , new FieldListView("PurcList", OnPurcListCreate)
                );
            Gp.SetStyle("PurcSupp", new FieldStyle() { Width = 350 });
            m_ViewFrom.Init(Gp);
            return;
        }
        //供应商树创建
        private void OnSuppTreeCreate(string kay, TreeViewData TreeView)
        {
            TreeView.InstColumn("SuppNo", "PareNo", m_SuppOpera.GetSuppTreeColumn());
            // Suppliers are chosen by check boxes, not by selection, and OnPurcQuery reads the
            // checked keys.
            TreeView.SetShowCheck();
            TreeView.SetData(m_SuppOpera.GetSuppTreeData(""));
            TreeView.SetCallCheck(OnPurcSuppCheck);
        }
        //供应商选择
        private void OnPurcSuppCheck(smap Info, bool Checked, int NodeID)
        {
            // Any check change reruns the whole query with the current form values.
            OnPurcQuery("");
        }
        //创建列表
        private void OnPurcListCreate(string kay, ListViewData ListView)
        {
            ListView.InstColumn(new smap("ShopNo", "采购门店"
                , "ExchNo", "单号"
                , "OptTime", "到货时间"
                , "SuppNo", "供应商"
                , "Consume", "到货金额"
                ));
            //设置代码说明
            ListView.Source.SetColumnDisplay("ShopNo", m_ShopOpera.GetShopMap());
            // Shop and supplier codes are shown through their lookup maps.
            ListView.Source.SetColumnDisplay("SuppNo", m_SuppOpera.SuppInfo.GetMap());
            //点击事件
            ListView.SetCallRowDoubleClick(OnRowCallClick);
            return;
        }
        //列表点击
        private void OnRowCallClick(smap Info)
        {
            m_Master = new PurcStorMasterMeta(Info);
            // A double-click takes the row and closes the dialog directly, bypassing OnConfirm.
            m_ViewFrom.HideWind(true);
            return;
        }
        //订单查询
        private void OnPurcQuery(string kay)
        {
            smap cKeay = m_ViewFrom.GetData();
            vstring DynaNo = m_ViewFrom.GetTreeView("PurcSupp").GetCheckKay();
            ModuBase.DBWhere Where = new ModuBase.DBWhere();
            Where.Add("State", PurcOrderState.Audit);
            // The end date gets " 23:59:59" appended, so orders from the whole final day match. An
            // end date D becomes the bound "D 23:59:59".
            Where.Add("OptTime", cKeay["OptTimeStart"], cKeay["OptTimeEnd"] + " 23:59:59");
            Where.Add("ShopNo", cKeay["ShopNo"]);
            // With no supplier checked, the query is not restricted by supplier.
            if (DynaNo.size() > 0) Where.AddIn("SuppNo", DynaNo);
            BaseMetaList<PurcStorMasterMeta> List = m_ArriveOrder.QueryOrderList(Where, null);
            m_ViewFrom.GetListView("PurcList").SetData(List.ToVmap());
            return;
        }
        //选择点击
        private bool OnConfirm()
        {
            smap Info = m_ViewFrom.GetListView("PurcList").GetSelected();
            // With no selected row, a toast is shown and its result becomes the confirm result.
            // m_Master is left unchanged.
            if (Info == null)
            { return ToastView.Show(m_ViewFrom, "请选择一个单据!"); }
            m_Master = new PurcStorMasterMeta(Info);
            return true;
        }
    }
}
