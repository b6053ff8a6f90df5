/*
 * Lets the user pick audited shop need orders and turns the picked ones into purchase source
 * records. GetViewBind lays out a date range, a batch filter, a query button, a shop tree and a
 * result list. The query button and every shop-tree check change both call UpData, which builds a
 * filter from the form and the checked shops and refills the list. GetData later reads the rows
 * selected in that list. It loads each one's details and can narrow them to the products of the
 * suppliers named in the form's SuppInfo field.
 */
using System.Collections.Generic;
using ModuBase;
using ModuData;
using ModuControl;
using ModuViewBind;
using ModuViewForm;
using ModuServiceControl;
using ModuHandleBase;
using ModuHandleNeed;
using ModuHandlePurc;

namespace ModuServiceViewPurc
{
    /// <summary>
    /// 导入要货单
    /// </summary>
    class ImportNeedWidget
    {
        /// <summary>
        /// The shared connection, also used to build a supplier handler on demand in GetSuppProd.
        /// </summary>
        private ConnectManag m_Connect;
        private FormSimpEdit m_ViewFrom;
        private ShopOpera m_ShopOpera;
        private NeedOpera m_NeedOpera;
        /// <summary>
        /// Runs the audited need-order list query and loads each order's detail lines.
        /// </summary>
        private NeedShopQuery m_NeedQuery;

        public ImportNeedWidget(ConnectManag Connect,FormSimpEdit View )
        {
            m_Connect = Connect;
            m_ViewFrom = View;
            m_ShopOpera = new ShopOpera(Connect);
            m_NeedOpera=new NeedOpera(Connect);
            m_NeedQuery = new NeedShopQuery(m_Connect);
        }
     
        public ViewBind GetViewBind()
        {
            ViewBind Bind = new ViewBind("要货单");

            Bind.AddField(
                new FieldDate("要货时间", "NeedTimeStart"),
                new FieldDate(" 到", "NeedTimeEnd"),
                new FieldComboChecked("要货批次", "BatchNo", m_NeedOpera.BatchInfo.GetMap()),
                new FieldButton("查询", "NeedQuery", OnNeedQuery)
            );

            Bind.AddField(
                new FieldTreeView("NeedShop", OnShopTreeCreate),
                new FieldListView("NeedList", OnNeedListCreate)
            );

            // Fixes the shop tree at 350 wide; the list beside it is left unstyled.
            Bind.SetStyle("NeedShop", new FieldStyle { Width = 350 });

            return Bind;
        }

        private void OnShopTreeCreate(string kay,TreeViewData TreeView)
        {
            // Shops are linked into a tree through ShopNo as the node key and PareNo as the parent
            // key.
            TreeView.InstColumn("ShopNo", "PareNo",ShopOpera.GetShopTreeColumn());
            TreeView.SetShowCheck();
            TreeView.SetData(m_ShopOpera.GetShopTreeData(null));
            // Each check or uncheck re-runs the query right away, so the list always follows the
            // current shop selection.
            TreeView.SetCallCheck(OnNeedShopCheck);
        }

        private void OnNeedShopCheck(smap Info,bool Checked,int NodeID)
        {
            UpData();
        }

        private void OnNeedListCreate(string kay, ListViewData ListView)
        {
            ListView.InstColumn(new smap(
                "AuditTime", "审核时间",
                "ShopNo", "要货门店",
                "NeedNo", "单号",
                "BatchNo", "要货批次",
                "AuditSum", "要货金额",
                "MakeSum", "已生产额",
                "NeedTime", "要货时间"
            ));

            // Rows are grouped by audit time.
            ListView.Column.SetGroup("AuditTime");

            ListView.Source.SetColumnDisplay("ShopNo", m_ShopOpera.GetShopMap());
            ListView.Source.SetColumnDisplay("BatchNo", m_NeedOpera.BatchInfo.GetMap());
            ListView.SetShowCheck();
        }

        public void ClearData()
        {
            // Empties the list by loading an empty vmap.
            m_ViewFrom.GetListView("NeedList").SetData(new vmap());

        }

        private DBWhere GetWhere()
        {
            DBWhere Where = new DBWhere();

            smap Info = m_ViewFrom.GetData();
            // The end date gets " 23:59:59" appended so orders from the whole last day are
            // included; an end value D becomes "D 23:59:59".
            Where.Add("NeedTime", Info["NeedTimeStart"], Info["NeedTimeEnd"] + " 23:59:59");
            // An empty batch value adds no batch condition, so every batch matches.
            if (Info["BatchNo"] != "") Where.AddIn("BatchNo", Info["BatchNo"]);

            vstring KayList = m_ViewFrom.GetTreeView("NeedShop").GetCheckKay();
            // With no shop checked, no shop condition is added and every shop's orders are
            // returned.
            if( KayList.size() > 0 )
            {
                // The checked tree keys are passed through GetShopSelect, and the resulting shop
                // list becomes the ShopNo IN filter.
                vstring AllShop=m_ShopOpera.GetShopSelect(KayList).GetShopList();
                Where.AddIn("ShopNo", AllShop);
            }

            return Where;
        }

        private void OnNeedQuery(string kay)
        {
            UpData();
        }

        private void UpData()
        {
            NeedShopMasterList List = m_NeedQuery.QueryAuditList(GetWhere());
            m_ViewFrom.GetListView("NeedList").SetData(List.ToVmap());
        }

        private vstring GetSuppProd(string SuppInfo)
        {
            PurcSuppOpera Opera=new PurcSuppOpera(m_Connect);

            vstring Res=new vstring();


            // SuppInfo is split on commas, and each supplier's product numbers are appended in
            // turn; the same product can appear more than once.
            foreach (string Row in sys.separ(SuppInfo, ',').each())
            {
          
                Res.AddRange(   Opera.GetSuppProdList(Row).Tovstring( s=> s.ProdNo) );          
            }

            return Res;

        }

        private PurcSourceDetailList GetDetailList(string SID)
        {
            PurcSourceDetailList List=new PurcSourceDetailList();

            BaseMetaList<NeedShopDetailMeta> DetailList = m_NeedQuery.GetOrderDetail(SID);

            foreach(NeedShopDetailMeta Info in DetailList.each() )
            {
                PurcSourceDetailMeta Meta = new PurcSourceDetailMeta(Info.GetValue());
                // The purchase quantity starts at the audited need quantity, after the other
                // fields are copied from the detail's values.
                Meta.PurcQty = Info.AuditQty;
                List.Add(Meta);
            }

            return List;
        }

        public PurcSourceMasterList GetData()
        {
            //如果指定了供应商
            vstring SuppProd=null;
            
            string SuppInfo = m_ViewFrom.GetFieldValue("SuppInfo");
            // An empty SuppInfo leaves SuppProd null, which skips the product filter below.
            if (SuppInfo != "")
            {
                SuppProd = GetSuppProd(SuppInfo);
            }


            PurcSourceMasterList ResultList = new PurcSourceMasterList();

            vmap Kays = m_ViewFrom.GetListView("NeedList").GetMultiSelect();

            foreach (smap Info in Kays.each() )
            {
                PurcSourceMasterMeta Meta = new PurcSourceMasterMeta();

                // Each source record gets a fresh SID, while SourSID keeps the need order's SID so
                // its details can be loaded and traced back.
                Meta.SID = sys.GetSID();
                Meta.SourType =PurcSourType.Need;
                Meta.ShopNo = Info["NeedShop"];
                Meta.SourShop = Info["ShopNo"];
                Meta.SourSID = Info["SID"];
                Meta.SourNo = Info["NeedNo"];
                Meta.SourTime = Info["NeedTime"];
                Meta.SourInfo = Info["BatchNo"];
                Meta.DetailList = GetDetailList(Meta.SourSID);
                if( SuppProd!=null )
                {
                    Meta.DetailList = Meta.DetailList.FilterKay<PurcSourceDetailList>(s=>s.ProdNo, SuppProd);
                }

                // Orders left with no detail lines after filtering are dropped from the result.
                if (Meta.DetailList.size() == 0) continue;

                ResultList.Add(Meta);
            }

            return ResultList;
        }

    }
}
