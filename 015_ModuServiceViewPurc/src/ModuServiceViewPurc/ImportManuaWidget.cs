/*
 * Provides a manual-entry tab for purchase import forms: a category tree filters a product list,
 * and the user sets planned quantities either in the grid or through the shared product-input box.
 * The constructor ties every helper to one connection and registers OnProdInput with the input
 * widget. GetViewBind supplies the tree and list, whose create callbacks build columns and data,
 * and the host forms call UpProdList after their Init. UpProdList loads products, narrowed to the
 * chosen suppliers when any are set, and adds price, planned quantity, stock and unit columns to
 * each row. GetData turns rows with a positive planned quantity into a single manual source
 * record.
 */
using System;
using System.Collections.Generic;
using ModuBase;
using ModuViewBind;
using ModuViewForm;
using ModuControl;
using ModuHandleBase;
using ModuServiceControl;
using ModuHandlePrice;
using ModuViewBox;
using ModuHandlePurc;

namespace ModuServiceViewPurc
{
    //录入商品
    class ImportManuaWidget
    {
        private ModuData.ConnectManag m_Connect;
        private FormSimpEdit m_ViewFrom;
        private ProdInputWidget m_ProdInput;
        private ProdOpera m_ProdOpera;
        private ShopOpera m_ShopOpera;
        private StoreOprea m_StoreOprea;
        private PriceCalcu m_PriceCalcu;
        private ProdUnitColumn m_UnitColumn;
        private ProdUnitOpera m_UnitOpera;
        public ImportManuaWidget(ModuData.ConnectManag Connect,ModuServiceView.BaseBox Box, FormSimpEdit View)
        {
            m_Connect = Connect;
            m_ViewFrom = View;
            m_ShopOpera = new ShopOpera(Connect);
            m_StoreOprea = new ModuHandleBase.StoreOprea(Connect);
            m_ProdOpera = new ProdOpera(Connect);
            m_PriceCalcu = new PriceCalcu(Connect);
            // Names the quantity columns the unit helpers work on. The same instance goes to the
            // unit popup, the weight footer, and the extend and restore calls, so they all agree
            // on these two columns.
            m_UnitColumn = new ProdUnitColumn("PlanQty,StoreQty");
            m_UnitOpera = new ProdUnitOpera(m_Connect);
            // Quantities entered through the input widget are routed to OnProdInput, which writes
            // them into this tab's list.
            m_ProdInput = new ProdInputWidget(Box, View.GetLayoutBind(), OnProdInput,"");
            // Uses the same Bill order type that UpProdList passes to ExtendProdUnit.
            m_ProdInput.SetOrderUnit(ProdUnitOrderType.Bill);
            return;
        }
        //界面绑定
        public ViewBind GetViewBind()
        {
            ViewBind Gp = new ViewBind("手动输入");
            ViewBind Gp1 = new ViewBind();
            //treeview
            Gp1.AddField(new FieldTreeView("ManuaCate", OnCateTreeCreate));
            //listview
            ViewBind Gp2 = new ViewBind();
            Gp2.AddField(new FieldListView("ManuaProd", OnProdListCreate));
            // Attaches the input widget's own controls to the list's group, so they sit beside the
            // product list.
            m_ProdInput.AddView(Gp2);
            Gp.AddGroupField(Gp1, Gp2);
            Gp.SetStyle("ManuaShop", new FieldStyle() { Width = 350 });
            return Gp;
        }
        //创建节点
        private void OnCateTreeCreate(string kay,TreeViewData TreeView)
        {
            //初始化树节点
            TreeView.InstColumn("CateNo", "PareNo", ProdCateOpera.GetCateTreeColumn());
            // Every change in tree selection refilters the product list through OnCateTreeSelect.
            TreeView.SetCallNodeSelect(OnCateTreeSelect);
            TreeView.SetRootName("全部");
            // The tree is filled from the product categories, with the root shown as "全部".
            TreeView.SetData(m_ProdOpera.GetProdCate().ToVmap());
            return;
        }
        //节点选择
        private void OnCateTreeSelect(smap Info)
        {
            vstring Value = m_ViewFrom.GetTreeView("ManuaCate").GetSelectedKay();
            // With no selected key, the CateNo filter is removed so all loaded products show.
            // Otherwise the list keeps only rows whose CateNo is among the selected keys.
            if (Value.size() == 0)
            {
                m_ViewFrom.GetListView("ManuaProd").Filter.DellFilter("CateNo");
            }
            else
            {
                m_ViewFrom.GetListView("ManuaProd").Filter.SetFilter(new ColumnFilterItem("CateNo", Value));
            }
            return;
        }
        //列表创建
        private void OnProdListCreate(string kay, ListViewData ListView)
        {
            // Of these columns, only ProdUnit, PlanQty and Price are set up as editable below.
            ListView.InstColumn(new smap("CateNo", "商品大类"
                , "ProdNo", "商品编号"
                , "ProdName", "商品名称"
                , "PinYin", "拼音"
                , "ProdUnit", "单位"
                , "UnitFormat", "包装规格"
                , "StoreQty", "当前库存"
                , "Price", "上次进货价"
                , "PlanQty", "采购数"));
            //设置代码说明
            ListView.Source.SetColumnDisplay("CateNo", m_ProdOpera.GetCateMap());
            //设置下拉列表
            ListView.Edit.SetComboBox("ProdUnit", new UnitListPopup(ListView, m_Connect, m_UnitColumn));
            //设置编辑弹窗
            ListView.Edit.SetPopupContainer("PlanQty", new UnitQtyPopup(m_Connect));
            //设置编辑
            ListView.Edit.SetEdit("Price");
            //设置合计列
            ListView.Footer.SetCustomSum("ProdName", new ProdWeightWidget(m_Connect, m_UnitColumn, "PlanQty"));
            return;
        }
        //输入商品
        private void OnProdInput(string ProdNo, ProdUnitType UnitType, double Qty)
        {
            ListViewData DataView = m_ViewFrom.GetListView("ManuaProd");
            int Index = DataView.Source.FindRowData("ProdNo",ProdNo);
            // A product absent from the current list, for example one filtered out by supplier, is
            // silently ignored.
            if (Index < 0) { return; }
            smap Info = DataView.GetRowData(Index);
            // Recomputes the row's unit-dependent columns for the chosen unit type and quantity.
            // The row is then written back and focused so the user sees the change.
            Info = m_UnitOpera.GetProdUnitInfo(UnitType, Info, m_UnitColumn, Qty, "");
            DataView.SetRowData(Index, Info);
            DataView.SetRowFocused(Index);
            return;
        }
        //读取商品
        private vstring GetSuppProd(string SuppInfo)
        {
            PurcSuppOpera SuppODB = new PurcSuppOpera(m_Connect);
            vstring RetS = new vstring();
            // SuppInfo is a comma-separated list of supplier numbers, and each supplier's product
            // numbers are appended in turn. For "A,B", the result is A's products followed by B's,
            // and a product both supply appears twice.
            foreach (string fSupp in sys.separ(SuppInfo, ',').each())
            {
                RetS.AddRange(SuppODB.GetSuppProdList(fSupp).Tovstring(s => s.ProdNo));
            }
            return RetS;
        }
        //商品列表刷新
        public void UpProdList()
        {
            string ShopNo = m_ViewFrom.GetFieldValue("ShopNo");
            ProdList ObjectList = m_ProdOpera.GetProdList();
            //供应商
            string Supp = m_ViewFrom.GetFieldValue("SuppInfo");
            // An empty supplier field keeps the full product list.
            if (Supp != "")
            {
                ObjectList = ObjectList.FilterKay(s => s.ProdNo, GetSuppProd(Supp));
            }
            // The input widget gets the same filtered list, so a product it accepts can be matched
            // to a row in OnProdInput.
            m_ProdInput.SetProdList(ObjectList);
            vmap ObjectInfo = ObjectList.ToVmap();
            //拓展价格
            m_PriceCalcu.ExtendProdPrice(ObjectInfo, ShopNo, "PurcPrice", "ProdNo", "Price");
            //拓展数量
            ObjectInfo.AddExtend(new smap("PlanQty", "", "", "", "", "", "", ""));
            //拓展库存
            m_StoreOprea.ExtendShopStore(ShopNo, ObjectInfo, "ProdNo", "StoreQty");
            //商品拆零
            m_UnitOpera.ExtendProdUnit(ProdUnitOrderType.Bill, ObjectInfo, m_UnitColumn);
            m_UnitOpera.ExtendUnitFormat(ObjectInfo, "UnitFormat", "ProdNo");
            m_ViewFrom.GetListView("ManuaProd").SetData(ObjectInfo);
            return;
        }
        //读取明细
        private PurcSourceDetailList GetDetailList()
        {
            PurcSourceDetailList List = new PurcSourceDetailList();
            vmap DataInfo = m_ViewFrom.GetListView("ManuaProd").GetData();
            // Converts the rows back with the same column set before PlanQty and Price are read.
            m_UnitOpera.RestoreProdUnit(DataInfo, m_UnitColumn);
            foreach (smap fInfo in DataInfo.each())
            {
                // Rows with zero or negative planned quantity are skipped. For a row with PlanQty
                // 12 and Price 3.5, PurcQty is 12 and PurcAmt is 42.
                if (fInfo["PlanQty"].ToDouble() <= 0) { continue; }
                PurcSourceDetailMeta DObject = new PurcSourceDetailMeta(fInfo);
                DObject.PurcQty = fInfo["PlanQty"].ToDouble();
                DObject.PurcAmt = DObject.PurcQty * DObject.Price;
                List.Add(DObject);
            }
            return List;
        }
        //读取数据
        public PurcSourceMasterList GetData()
        {
            string ShopNo = m_ViewFrom.GetFieldValue("ShopNo");
            PurcSourceMasterList ListObject = new PurcSourceMasterList();
            PurcSourceDetailList DetailList = GetDetailList();
            // No positive quantities gives an empty list, which the callers check by size.
            if (DetailList.size() == 0) { return ListObject; }
            PurcSourceMasterMeta Object = new PurcSourceMasterMeta();
            // Each call makes fresh SIDs, and one master holds every detail. The selected shop
            // number fills ShopNo, SourShop and SourInfo.
            Object.SID = sys.GetSID("");
            Object.SourType = PurcSourType.ManuaSour;
            Object.ShopNo = ShopNo;
            Object.SourShop = ShopNo;
            Object.SourSID = sys.GetSID("");
            Object.SourInfo = ShopNo;
            Object.DetailList = DetailList;
            ListObject.Add(Object);
            return ListObject;
        }
    }
}
