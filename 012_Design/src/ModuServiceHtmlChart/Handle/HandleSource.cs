/*
 * Provides the editors for the parts of a chart design: lists of sources, extends, queries and
 * where conditions, an inline field grid, and the report and system binding fields. The source,
 * extend, query and where handlers derive from HandleBase, which holds m_MetaList and the
 * inherited add, edit, delete and refresh steps. Each subclass only points it at its list and
 * supplies the grid it draws into and the dialog that edits one item. HandleReport and
 * HandleSystem instead fill combo and grid editors from the report or system handler chosen on the
 * form. Init must run before any handler fires, since the handlers read the form it stores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModuControl;
using ModuBase;
using ModuHandleBI;
using ModuServiceView;
using ModuViewBind;
using ModuViewForm;
using ModuHandleReport;
using ModuServiceHtmlChart.Box;

namespace ModuServiceHtmlChart.Handle
{
    class HandleSource : HandleBase<DesignSourceMeta>
    {
        private BaseView m_BaseBox;
        private FormSimpHandle m_ViewFrom;
        private DesignInfoMeta m_DesignInfo;

        public void Init(BaseView Box, FormSimpHandle View, DesignInfoMeta Info)
        {
            m_BaseBox = Box;
            m_ViewFrom = View;
            m_DesignInfo = Info;

            // m_MetaList is pointed at the design's SourceList, and the copy step below adds to
            // that list.
            m_MetaList = Info.SourceList;

            UpList();
        }

        protected override bool ShowBox(DesignSourceMeta Item)
        {
            var box = new DesignSource(Item, m_DesignInfo);
            return box.Show(m_BaseBox);
        }
        protected override ListViewData GetListView()
        {
            return m_ViewFrom.GetListView("SourceList");
        }

        public void AddView(ViewBind View)
        {
            View.AddField(new FieldButtonList("SourceAdd", new smap() { { "Add", "添加" }, { "Copy", "复制" } }, OnWhereButton));
            View.AddField(new FieldListView("SourceList", OnListCreate));
        }
        private void OnListCreate(string kay, ListViewData ListView)
        {
            ListView.InstColumn(new smap() { { "Name", "名称" }, { "Type", "类型" } });

            // Type holds a key; the display map shows its label in the grid instead.
            ListView.Source.SetColumnDisplay("Type", DesignOpera.GetSourceTypeMap());

            ListView.Edit.AddButton(ColumnButtonType.Edit, OnListEdit);
            ListView.Edit.AddButton(ColumnButtonType.Del, OnListDel);

        }

        private void OnWhereButton(FieldEvent e)
        {
            // The button list passes the key of the pressed button in Tag; Add defers to the
            // inherited add step, Copy duplicates the selected row.
            if (e.Tag.ToString() == "Add")
            {
                OnListAdd(e);
            }
            else if (e.Tag.ToString() == "Copy")
            {
                // The selected row's PID looks up its item and GetTop takes the first match; with
                // no match the copy is skipped.
                var parent = GetListView().GetSelected("PID");
                var item = m_MetaList.FilterKay("PID", parent).GetTop();
                if (item == null) return;

                var newitem = item.Copy();
                // The copy gets a fresh PID so it is a separate entry, and its name gets a suffix
                // so the two can be told apart in the list.
                newitem.PID = sys.GetPID();
                newitem.Name += " - 副本";

                m_MetaList.Add(newitem);

                // Refresh so the grid shows the new item.
                UpList();
            }
        }
    }

    /// <summary>
    /// Same add and copy scheme as HandleSource, applied to extend items, with a Sort column added
    /// to the grid.
    /// </summary>
    class HandleExtend : HandleBase<DesignExtendMeta>
    {
        private BaseBox m_BaseBox;
        private FormSimpEdit m_ViewFrom;

        public void Init(BaseBox Box, FormSimpEdit View, DesignExtendList List)
        {
            m_BaseBox = Box;
            m_ViewFrom = View;

            m_MetaList = List;
            UpList();
        }
        protected override bool ShowBox(DesignExtendMeta Item)
        {
            var box = new DesignExtend(Item);
            return box.Show(m_BaseBox);
        }
        protected override ListViewData GetListView()
        {
            return m_ViewFrom.GetListView("ExtendList");
        }

        public void AddView(ViewBind View)
        {
            View.AddField(new FieldButtonList("ExtendAdd", new smap() { { "Add", "添加" }, { "Copy", "复制" } }, OnQueryButton));
            View.AddField(new FieldListView("ExtendList", OnListCreate));
        }
        private void OnListCreate(string kay, ListViewData ListView)
        {
            ListView.InstColumn(new smap() { { "Name", "名称" }, { "Type", "类型" }, { "Sort", "排序" } });

            ListView.Source.SetColumnDisplay("Type", DesignOpera.GetExtendTypeMap());

            ListView.Edit.AddButton(ColumnButtonType.Edit, OnListEdit);
            ListView.Edit.AddButton(ColumnButtonType.Del, OnListDel);
        }

        private void OnQueryButton(FieldEvent e)
        {
            if (e.Tag.ToString() == "Add")
            {
                OnListAdd(e);
            }
            else if (e.Tag.ToString() == "Copy")
            {
                var parent = GetListView().GetSelected("PID");
                var item = m_MetaList.FilterKay("PID", parent).GetTop();
                if (item == null) return;

                var newitem = item.Copy();
                newitem.PID = sys.GetPID();
                newitem.Name += " - 副本";

                m_MetaList.Add(newitem);

                UpList();
            }
        }
    }

    /// <summary>
    /// Unlike the list handlers, fields are edited inline in the grid with no dialog; the grid rows
    /// are the working data, and the getters read them back.
    /// </summary>
    class HandleField
    {
        private BaseBox m_BaseBox;
        private FormSimpEdit m_ViewFrom;

        public void Init(BaseBox Box, FormSimpEdit View, DesignFieldList List)
        {
            m_BaseBox = Box;
            m_ViewFrom = View;

            // ToVmap turns the list into row data for the grid.
            m_ViewFrom.GetListView("FieldList").SetData(List.ToVmap());
        }

        public void AddView(ViewBind View)
        {
            View.AddField(new FieldListView("FieldList", OnFieldListCreate));
        }

        public smap GetColumnMap()
        {
            // Maps each row's Field to its Name, e.g. a row with Field Qty and Name Quantity gives
            // the pair Qty → Quantity.
            return m_ViewFrom.GetListView("FieldList").GetData().Tosmap("Field", "Name");
        }
        public DesignFieldList GetFieldLis()
        {
            // Builds a new list from the grid rows, so it reflects whatever the grid holds at the
            // time of the call, edits included.
            return new DesignFieldList(m_ViewFrom.GetListView("FieldList").GetData());
        }

        private void OnFieldListCreate(string kay, ListViewData ListView)
        {
            ListView.InstColumn(new smap() { { "Name", "名称" }, { "Field", "字段" }, { "Type", "类型" }, { "Sort", "排序" } });

            ListView.Edit.SetEdit("Name");
            ListView.Edit.SetEdit("Field");
            ListView.Edit.SetComboBox("Type", DesignOpera.GetFieldTypeMap());
            ListView.Edit.SetEdit("Sort");

            // New rows start with the columns of an empty DesignFieldMeta.
            ListView.Source.SetNewItemRow(new DesignFieldMeta().GetColumns());

        }
    }
    /// <summary>
    /// Query items with Name and Sort columns, using the same add and copy scheme as the other list
    /// handlers.
    /// </summary>
    class HandleQuery : HandleBase<DesignQueryMeta>
    {
        private BaseBox m_BaseBox;
        private FormSimpEdit m_ViewFrom;

        public void Init(BaseBox Box, FormSimpEdit View, DesignQueryList List)
        {
            m_BaseBox = Box;
            m_ViewFrom = View;

            m_MetaList = List;
            UpList();
        }
        protected override bool ShowBox(DesignQueryMeta Item)
        {
            var box = new DesignQuery(Item);
            return box.Show(m_BaseBox);
        }
        protected override ListViewData GetListView()
        {
            return m_ViewFrom.GetListView("QueryList");
        }

        public void AddView(ViewBind View)
        {
            View.AddField(new FieldButtonList("QueryAdd", new smap() { { "Add", "添加" }, { "Copy", "复制" } }, OnQueryButton));
            View.AddField(new FieldListView("QueryList", OnListCreate));
        }
        private void OnListCreate(string kay, ListViewData ListView)
        {
            ListView.InstColumn(new smap() { { "Name", "名称" }, { "Sort", "排序" } });
            ListView.Edit.AddButton(ColumnButtonType.Edit, OnListEdit);
            ListView.Edit.AddButton(ColumnButtonType.Del, OnListDel);
        }

        private void OnQueryButton(FieldEvent e)
        {
            if (e.Tag.ToString() == "Add")
            {
                OnListAdd(e);
            }
            else if (e.Tag.ToString() == "Copy")
            {
                var parent = GetListView().GetSelected("PID");
                var item = m_MetaList.FilterKay("PID", parent).GetTop();
                if (item == null) return;

                var newitem = item.Copy();
                newitem.PID = sys.GetPID();
                newitem.Name += " - 副本";

                m_MetaList.Add(newitem);

                UpList();
            }
        }
    }
    /// <summary>
    /// Binds a design source to a report: the report choice fills the view options, and the
    /// parameter and where grids are built from the report currently selected on the form.
    /// </summary>
    class HandleReport
    {
        private ModuData.ConnectManag m_Connect;
        private BaseBox m_BaseBox;
        private FormSimpEdit m_ViewFrom;
        private DesignInfoMeta m_DesignInfo;
        private DesignSourceMeta m_Source;

        private Report.ParamHandle m_Handle;

        public HandleReport(ModuData.ConnectManag Connect, DesignInfoMeta Info)
        {
            m_Connect = Connect;
            // The param handle supplies the report list, the view items and the where columns for
            // every lookup in this class.
            m_Handle = new Report.ParamHandle(Connect);
            m_DesignInfo = Info;
        }
        public void Init(BaseBox Box, FormSimpEdit View, DesignSourceMeta Source)
        {
            m_BaseBox = Box;
            m_ViewFrom = View;
            m_Source = Source;
        }
        public void AddView(ViewBind View)
        {
            // The lookup shows each report's Croup and Name columns and stores its Kay as the
            // field value.
            View.AddField(new FieldComboLook("报表", "ReportKay", m_Handle.GetReportList(), "Kay", "Name", new smap() { { "Croup", "类别" }, { "Name", "名称" } }, OnReportChanged));
            View.AddField(new FieldComboBox("视图", "ReportView", new smap(), null));

            View.AddField(new FieldButtonEdit("参数设置", "ReportParam", new ListParamView(OnParamListCreate)));
            View.AddField(new FieldButtonEdit("查询绑定", "ReportWhere", new ListParamView(OnWhereListCreate)));
        }
        private void OnReportChanged(FieldEvent e, string Value)
        {
            // An empty report key leaves the view options as they were.
            if (Value == "") return;

            var map = m_Handle.GetViewList(Value);
            // Only the first item of type View supplies the view options, through its Info;
            // without one, the view combo gets a single default entry with an empty key.
            var item = map.Where(s => s.Type == MenuView.ItemType.View).GetTop();
            if (item == null)
            {
                e.Bind.SetFieldData("ReportView", new smap() { { "", "默认视图" } });
            }
            else
                e.Bind.SetFieldData("ReportView", item.Info);
        }

        /// <summary>
        /// Builds three average-price options per plan entry, e.g. an entry with key 3 and value V
        /// gives keys Ave-3-AvePrice, Ave-3-PurcPrice and Ave-3-MonthPrice, each valued V- plus
        /// that suffix's label. With fewer than two entries it returns an empty map.
        /// </summary>
        private smap GetAvePrice()
        {
            var priceopera = new ModuHandlePrice.PriceOpera(m_Connect);

            var gradelist = priceopera.GetAvePlanMap();
            if (gradelist.size() < 2) return new smap();

            var sufmap = new smap() { { "AvePrice", "加权平均价" }, { "PurcPrice", "上次采购价" }, { "MonthPrice", "月度采购价" } };

            var newmap = new smap();

            foreach (var item in gradelist.each())
            {
                newmap.AddRange(sufmap.MapKay(s => "Ave-" + item.Key + "-" + s).MapValue(s => item.Value + "-" + s));
            }

            return newmap;
        }
        /// <summary>
        /// Collects the price choices for a Price parameter in this order: an empty key for the
        /// default, the grade map, the average options, TrackPrice when TrackLevelType is 1 or 4,
        /// plan prices with keys prefixed by #, then Shop and Log entries per grade, e.g. grade key
        /// 2 also yields Shop2 and Log2.
        /// </summary>
        private smap GetPlanPrice()
        {
            var priceopera = new ModuHandlePrice.PriceOpera(m_Connect);

            var gradelist = priceopera.GetGradeMap();

            smap map = new smap() { { "", "默认价格" } };
            map.Add(gradelist);
            map.Add(GetAvePrice());

            //采购价显示选项
            var type = new ModuHandleBase.SyemOpera(m_Connect).GetConfigInt("TrackLevelType");
            if (type == 4 || type == 1)
            {
                map.Add("TrackPrice", "批次采购价");
            }

            map.Add(priceopera.GetPlanMap(gradelist.GetKay()).MapKay(s => "#" + s));

            map.Add(gradelist.MapKay(s => "Shop" + s).MapValue(s => "门店-" + s));
            map.Add(gradelist.MapKay(s => "Log" + s).MapValue(s => "历史-" + s));

            return map;
        }
        private void OnParamListCreate(VListViewData ListView)
        {
            var kay = m_ViewFrom.GetFieldValue("ReportKay");
            // Items of type View describe the view combo, so they are left out; every other item
            // becomes a parameter column.
            var views = m_Handle.GetViewList(kay).Where(s => s.Type != MenuView.ItemType.View);

            ListView.InstColumn(views.Tosmap(s => s.Kay, s => s.Name));


            // Look and Comb items use their own Info as options, Price gets the price list and
            // Unit the unit map; other types get no editor from this loop.
            foreach (var item in views.each())
            {
                if (item.Type == MenuView.ItemType.Look)
                    ListView.Edit.SetComboBox(item.Kay, item.Info);
                else if (item.Type == MenuView.ItemType.Comb)
                    ListView.Edit.SetComboBox(item.Kay, item.Info);
                else if (item.Type == MenuView.ItemType.Price)
                {
                    // The price list is rebuilt for each Price item, with new price queries each
                    // time.
                    ListView.Edit.SetComboBox(item.Kay, GetPlanPrice());
                }
                else if (item.Type == MenuView.ItemType.Unit)
                {
                    ListView.Edit.SetComboBox(item.Kay, ModuHandleBase.ProdUnitOpera.GetProdUnitMap());
                }

            }

        }
        private void OnWhereListCreate(VListViewData ListView)
        {
            var kay = m_ViewFrom.GetFieldValue("ReportKay");
            var map = m_Handle.GetWhereColumn(kay);

            ListView.InstColumn(map);

            // Each where column can map to a field of the design's where list, or to the empty-key
            // choice to stay unbound.
            smap map1 = new smap() { { "", "忽略" } };
            map1.Add(m_DesignInfo.WhereList.Tosmap(s => s.Field, s => s.Name));

            foreach (var item in map.each())
            {
                ListView.Edit.SetComboBox(item.Key, map1);
            }

        }
    }
    /// <summary>
    /// Binds a design source to a system module chosen by SystemType; its where grid is built from
    /// that module's handler.
    /// </summary>
    class HandleSystem
    {
        private BaseBox m_BaseBox;
        private FormSimpEdit m_ViewFrom;

        private DesignSourceMeta m_Source;

        public void Init(BaseBox Box, FormSimpEdit View, DesignSourceMeta Source)
        {
            m_BaseBox = Box;
            m_ViewFrom = View;

            m_Source = Source;
        }

        public void AddView(ViewBind View)
        {

            View.AddField(new FieldComboBox("绑定模块", "SystemType", DesignOpera.GetSystemTypeMap(), null));

            View.AddField(new FieldButtonEdit("查询绑定", "SystemWhere", new ListParamView(OnSystemWhereCreate)));

        }

        private ModuHandleBase.SystemDataBase GetSystemHandle()
        {
            // The combo key is parsed to an int and cast to DesignSystemType; a new DesignOpera is
            // created from the host's connection on each call.
            var systype = m_ViewFrom.GetFieldValue("SystemType").ToInt();
            var op = new DesignOpera(m_BaseBox.m_Connect);
            return op.GetSystemHandle((DesignSystemType)systype);

        }
        private void OnSystemWhereCreate(VListViewData ListView)
        {
            var handle = GetSystemHandle();
            // With no handler for the chosen type the grid is left unconfigured.
            if (handle == null) return;

            var cols = handle.GetWhere();

            ListView.InstColumn(cols);

            // Every where column is free text here, not a choice from the design's where list.
            foreach (var item in cols.each())
            {
                ListView.Edit.SetEdit(item.Key);
            }
        }
    }
    /// <summary>
    /// Where conditions use a single add button wired straight to the inherited add step; there is
    /// no copy button.
    /// </summary>
    class HandleWhere : HandleBase<DesignWhereMeta>
    {
        private BaseView m_BaseBox;
        private FormSimpHandle m_ViewFrom;

        public void Init(BaseView Box, FormSimpHandle View, DesignWhereList List)
        {
            m_BaseBox = Box;
            m_ViewFrom = View;

            m_MetaList = List;
            UpList();
        }
        protected override bool ShowBox(DesignWhereMeta Item)
        {
            var box = new DesignWhere(Item);
            return box.Show(m_BaseBox);
        }
        protected override ListViewData GetListView()
        {
            return m_ViewFrom.GetListView("WhereList");
        }
        public void AddView(ViewBind View)
        {
            View.AddField(new FieldButton("添加", "WhereAdd", OnListAdd));
            View.AddField(new FieldListView("WhereList", OnListCreate));
        }
        private void OnListCreate(string kay, ListViewData ListView)
        {
            ListView.InstColumn(new smap() { { "Name", "名称" }, { "Field", "字段" }, { "Type", "类型" }, { "Sort", "排序" } });

            ListView.Source.SetColumnDisplay("Type", DesignOpera.GetWhereTypeMap());

            ListView.Edit.AddButton(ColumnButtonType.Edit, OnListEdit);
            ListView.Edit.AddButton(ColumnButtonType.Del, OnListDel);
        }
    }
}
