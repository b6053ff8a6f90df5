/*
 * Tests analysis report definitions: categories, the edit view and its dialogs, the designer, the
 * custom analysis opened from the menu, data computation by DesignSource, SQL checks in the query
 * dialog, and export and import as text. Definitions are built either through dialogs, which
 * Confirm accepts with given field values instead of showing them, or directly by NewDesign. They
 * are then saved with DesignOrder and read back. SetSales seeds four detail lines over two days
 * for the computation tests. Tests that save a definition delete it by SID in finally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.DashboardWin;
using ModuBase;
using ModuConfig;
using ModuData;
using ModuHandleBI;
using ModuServiceBI;
using ModuServiceHtmlChart;
using ModuServiceHtmlChart.Box;
using ModuServiceView;
using ModuServiceViewChart;
using ModuViewForm;
using Xunit;
using static TestUtil;

// 数据分析（012）：类别、分析报表的编辑与保存、设计器、自定义分析（torteria_test 库；对话框不弹出，测试代按确定）
[Collection("TorteRia")]
public class DesignTests
{
    private static T Find<T>(Control Root) where T : Control
    {
        // Returns the first matching control under Root, or null if there is none.
        return All<T>(Root).FirstOrDefault();
    }

    // 2019-07-07 一店 法式长棍×2 24、提拉米苏×1 22，二店 牛角包×2 17；2019-07-06 一店 牛角包×1 10
    private static void SetSales(bool Add)
    {
        vstring SID = new vstring("T7S1", "T7S2", "T7S3");
        DBSql Sql = new DBSql();
        // Deletes before inserting, so a rerun after an aborted test does not collide. With Add
        // false only the deletes run.
        Sql.AddDel("Buy_SaleMaster", new DBWhere("SID", SID));
        Sql.AddDel("Buy_SaleDetail", new DBWhere("SID", SID));
        if (Add)
        {
            // Master totals match their lines: 24 + 22 = 46 for the first sale, and 17 and 10 for
            // the other two.
            Sql.AddInsert("Buy_SaleMaster", new vmap() { new smap("SID", "T7S1", "ShopNo", "1001", "Consume", "46", "OptTime", "2019-07-07 10:00:00"),
                new smap("SID", "T7S2", "ShopNo", "1002", "Consume", "17", "OptTime", "2019-07-07 11:00:00"), new smap("SID", "T7S3", "ShopNo", "1001", "Consume", "10", "OptTime", "2019-07-06 09:00:00") });
            Sql.AddInsert("Buy_SaleDetail", new vmap() { new smap("SID", "T7S1", "PID", "1", "ProdNo", "100001", "ItemCnt", "2", "ItemSum", "24"),
                new smap("SID", "T7S1", "PID", "2", "ProdNo", "100004", "ItemCnt", "1", "ItemSum", "22"), new smap("SID", "T7S2", "PID", "1", "ProdNo", "100002", "ItemCnt", "2", "ItemSum", "17"),
                new smap("SID", "T7S3", "PID", "1", "ProdNo", "100002", "ItemCnt", "1", "ItemSum", "10") });
        }
        Exec(Sql);
    }

    private static void DelDesign(params string[] SID)
    {
        DBSql Sql = new DBSql();
        Sql.AddDel("Analy_DesignInfo", new DBWhere("SID", new vstring(SID)));
        Exec(Sql);
    }

    // 条件“销售日期”OptTime；数据集“商品销售”（销售单按商品汇总，绑定销售日期，加商品名称）与“门店”（门店资料）
    private static DesignInfoMeta NewDesign(string Name, DesignType Type)
    {
        // GetSID gives each definition a fresh SID, which the tests later pass to DelDesign.
        // Category 01 is the one whose menu group the menu tests look up by name.
        DesignInfoMeta Info = new DesignInfoMeta() { SID = sys.GetSID(), CateNo = "01", DesignName = Name, DesignType = Type };
        Info.WhereList.Add(new DesignWhereMeta() { PID = "W1", Name = "销售日期", Field = "OptTime", Type = DesignWhereType.BillDate });
        // The Order source reads sales through the detail view, maps the SaleDate filter to the
        // OptTime condition, groups by ProdNo and sums count and amount.
        DesignSourceMeta Sale = new DesignSourceMeta() { PID = "S1", Name = "商品销售", Type = DesignSourceType.Order, OrderKay = "Sale", OrderView = sys._i(DesignOrderView.Detail),
            OrderWhere = "SaleDate|OptTime", OrderGroup = "ProdNo", OrderSum = "ItemCnt,ItemSum" };
        // The Dict extension joins each ProdNo to the product dictionary and adds its ProdName
        // column.
        Sale.ExtendList.Add(new DesignExtendMeta() { PID = "E1", Name = "商品名称", Type = DesignExtendType.Dict, Field = "ProdNo", DictType = sys._i(DesignDictType.Prod), DictField = "ProdName" });
        Info.SourceList.Add(Sale);
        // The second source lists shop records and has no date condition.
        Info.SourceList.Add(new DesignSourceMeta() { PID = "S2", Name = "门店", Type = DesignSourceType.System, SystemType = sys._i(DesignSystemType.Shop) });
        return Info;
    }

    private static string GetRows(DataTable Table, string Fields)
    {
        // Flattens a table into comma-joined fields per row and semicolon-joined rows, the format
        // the assertions compare.
        return string.Join(";", Table.Rows.Cast<DataRow>().Select(r => string.Join(",", Fields.Split(',').Select(f => r[f].ToString()))));
    }

    [Fact]
    public void CateViewSavesCategoryUnderParent()
    {
        FormViewTree Form = (FormViewTree)Open<DesignCateView>().Controls[0];
        try
        {
            // Sets the parent 01 and the new code T71 directly on the bound data before saving.
            Form.GetLayoutBind().SetData(new smap("PareNo", "01", "CateNo", "T71", "CateName", "门店销售"));
            Click(Form, "保存");
            smap Row = Rows("Analy_DesignCate", new DBWhere("CateNo", "T71")).GetTop();
            Assert.Equal("门店销售", Row["CateName"]);
            Assert.Equal("01", Row["PareNo"]);
        }
        finally
        {
            DBSql Sql = new DBSql();
            Sql.AddDel("Analy_DesignCate", new DBWhere("CateNo", "T71"));
            Exec(Sql);
        }
    }

    // 新增：条件、数据集、扩展、查询各经其对话框确定，保存后再打开编辑
    [Fact]
    public void ListEditSavesDefinitionFromDialogs()
    {
        DesignListEdit Edit = new DesignListEdit() { m_Connect = Connect };
        Edit.SetCateNo("01");
        Edit.Show();
        // The edit view creates the definition that the dialogs and the save work on. The test
        // adds each dialog's result to its lists directly.
        DesignInfoMeta Info = Get<DesignInfoMeta>(Edit, "m_DesignInfo");
        try
        {
            DesignWhereMeta Where = new DesignWhereMeta() { PID = "W1" };
            Assert.True(Confirm(new DesignWhere(Where), Edit, new smap("Name", "销售日期", "Type", sys._i(DesignWhereType.BillDate), "Field", "OptTime")));
            Info.WhereList.Add(Where);

            DesignSourceMeta Source = new DesignSourceMeta() { PID = "S1" };
            DesignQueryMeta Query = new DesignQueryMeta() { PID = "Q1" };
            // The SQL reads the date range through @OptTime and @OptTimeEnd, the start and end
            // that the BillDate condition on OptTime supplies.
            Assert.True(Confirm(new DesignQuery(Query), Edit, new smap("Name", "门店销售", "Sql", "SELECT ShopNo, SUM(Consume) AS Consume FROM Buy_SaleMaster\nWHERE DATE(OptTime) BETWEEN @OptTime AND @OptTimeEnd GROUP BY ShopNo")));
            Source.QueryList.Add(Query);
            DesignExtendMeta Extend = new DesignExtendMeta() { PID = "E1" };
            Assert.True(Confirm(new DesignExtend(Extend), Edit, new smap("Type", sys._i(DesignExtendType.Dict), "Name", "门店名称", "Field", "ShopNo", "DictType", sys._i(DesignDictType.Shop), "DictField", "ShopName")));
            Source.ExtendList.Add(Extend);
            // The source dialog is given the whole definition as well as the source.
            Assert.True(Confirm(new ModuServiceHtmlChart.Box.DesignSource(Source, Info), Edit, new smap("Name", "门店销售", "Type", sys._i(DesignSourceType.Custom))));
            Info.SourceList.Add(Source);

            FormSimpHandle Form = Get<FormSimpHandle>(Edit, "m_ViewFrom");
            Form.SetData(new smap("DesignName", "T7门店", "ReportType", sys._i(DesignType.SheetTable), "Sort", "2"));
            // Saving stores the form fields together with the where and source lists built above.
            Click(Form, "保存");

            DesignInfoMeta Saved = new DesignOrder(Connect).GetDesignInfo(Info.SID);
            Assert.Equal(DesignType.SheetTable, Saved.DesignType);
            Assert.Equal("T7门店", Saved.DesignName);
            // Comparing serialized text checks that the whole stored definition matches what was
            // built, not only the fields asserted next.
            Assert.Equal(DesignSerialize.Serialize(Info), DesignSerialize.Serialize(Saved));
            Assert.Equal("门店销售", Saved.SourceList[0].Name);
            Assert.Equal(DesignSourceType.Custom, Saved.SourceList[0].Type);
            // The line break in the SQL survives storage.
            Assert.Contains("\nWHERE", Saved.SourceList[0].QueryList[0].Sql);
            Assert.Equal("ShopName", Saved.SourceList[0].ExtendList[0].DictField);

            DesignListEdit Again = new DesignListEdit(Info.SID) { m_Connect = Connect };
            Again.Show();
            FormSimpHandle AgainForm = Get<FormSimpHandle>(Again, "m_ViewFrom");
            // Reopening by SID loads the stored type and lists into the form.
            Assert.Equal(sys._i(DesignType.SheetTable), AgainForm.GetFieldValue("ReportType"));
            Assert.Equal("销售日期", AgainForm.GetListView("WhereList").GetData().GetTop()["Name"]);
            Assert.Equal("门店销售", AgainForm.GetListView("SourceList").GetData().GetTop()["Name"]);
        }
        finally
        {
            DelDesign(Info.SID);
        }
    }

    [Fact]
    public void DesignerOpensSavedDefinitionWithData()
    {
        DesignInfoMeta Info = NewDesign("T7设计", DesignType.Single);
        Assert.True(new DesignOrder(Connect).SaveDesignInfo(Info));
        DesignListView View = Open<DesignListView>();
        AnalyDesignView Design = null;
        try
        {
            FormViewMultList Form = (FormViewMultList)View.Controls[0];
            // The designer button acts on the focused row, so the saved definition's row is
            // focused first.
            Form.GetListView().SetRowFocused(Form.GetListView().FindRowData("SID", Info.SID));
            Click(Form, "设计器");
            // The designer opens as a separate form. Single also asserts that only one is open,
            // and it is disposed in finally.
            Design = Application.OpenForms.OfType<AnalyDesignView>().Single();
            DashboardViewer Viewer = Find<DashboardViewer>(Design);
            // The designer shows one tab per source, in definition order.
            Assert.Equal("商品销售,门店", string.Join(",", Viewer.TabPages.Cast<TabPage>().Select(s => s.Text)));
            DataTable Shop = (DataTable)Find<DataGridView>(Viewer.TabPages[1]).DataSource;
            Assert.Equal("1001,示例一店;1002,示例二店", GetRows(Shop, "ShopNo,ShopName"));
        }
        finally
        {
            if (Design != null) Design.Dispose();
            DelDesign(Info.SID);
        }
    }

    // 菜单项打开自定义分析，按所选日期查询
    [Fact]
    public void CustomAnalyComputesDataForChosenDates()
    {
        DesignInfoMeta Info = NewDesign("T7分析", DesignType.SheetTable);
        Assert.True(new DesignOrder(Connect).SaveDesignInfo(Info));
        SetSales(true);
        try
        {
            ChartMenuView Menu = new ChartMenuView() { m_Connect = Connect };
            Menu.AddExtend(new ChartMenuExtend());
            // Saved definitions appear as menu items under their category's group and are found by
            // name.
            BaseMenu.MenuMeta Item = Menu.GetCroupList().Single(s => s.Name == "销售分析").MenuList.Single(s => s.Name == "T7分析");
            BaseView View = Item.GetBaseView();
            View.m_Connect = Connect;
            View.Show();

            FormAnaly Form = (FormAnaly)View.Controls[0];
            // Setting every picker to the same day limits the query to that day.
            foreach (DateTimePicker Date in All<DateTimePicker>(Form)) Date.Value = new DateTime(2019, 7, 7);
            Find<Button>(Form).PerformClick();
            DashboardViewer Viewer = Find<DashboardViewer>(Form);
            DataTable Sale = (DataTable)Find<DataGridView>(Viewer.TabPages[0]).DataSource;
            // Only that day's lines count: 100001 with 2 for 24 from shop 1001, 100002 with 2 for
            // 17 from shop 1002 (the earlier day's 10 is out of range), and 100004 with 1 for 22.
            // ProdName comes from the Dict extension.
            Assert.Equal("100001,法式长棍,2.000,24.00;100002,牛角包,2.000,17.00;100004,提拉米苏,1.000,22.00", GetRows(Sale, "ProdNo,ProdName,ItemCnt,ItemSum"));
        }
        finally
        {
            SetSales(false);
            DelDesign(Info.SID);
        }
    }

    // 分段汇总按日分段再合计、偏移条件取去年、循环查询再取前一天
    [Fact]
    public void AnalyDataBySectionDiffAndLoop()
    {
        DesignInfoMeta Info = new DesignInfoMeta() { DesignName = "T7偏移" };
        Info.WhereList.Add(new DesignWhereMeta() { Name = "销售日期", Field = "OptTime", Type = DesignWhereType.BillDate });
        // DiffSum shifts OptTime by -1 year into LastTime, so @LastTime in the query gives the
        // start a year earlier.
        Info.WhereList.Add(new DesignWhereMeta() { Name = "去年", Field = "LastTime", Type = DesignWhereType.DiffSum, DiffField = "OptTime", DiffType = sys._i(DesignDataDateDiff.Year), DiffValue = -1 });
        DesignSourceMeta Shop = new DesignSourceMeta() { Name = "门店", Type = DesignSourceType.Custom };
        // SumSection with SectionSpace 1 runs the query for each day of the range separately. It
        // then adds up result rows that share the same ShopNo and LastTime.
        Shop.QueryList.Add(new DesignQueryMeta() { Sql = "SELECT ShopNo, SUM(Consume) AS Consume, @LastTime AS LastTime FROM Buy_SaleMaster WHERE SID LIKE 'T7%' AND DATE(OptTime) BETWEEN @OptTime AND @OptTimeEnd GROUP BY ShopNo",
            SectionType = DesignSectionType.SumSection, SectionSpace = 1, SectionTime = "OptTime", SectionKay = "ShopNo,LastTime" });
        // The Dynam extension runs its own SQL and adds ShopName as a string column titled 门店,
        // matched on ShopNo.
        Shop.ExtendList.Add(new DesignExtendMeta() { Type = DesignExtendType.Dynam, Field = "ShopNo", DynamSql = "SELECT ShopNo, ShopName FROM Dict_ShopInfo", DynamField = "ShopName|门店|String" });
        // LoopType Loop runs the source once per LoopList entry and labels each result row with
        // that entry's name.
        DesignSourceMeta Loop = new DesignSourceMeta() { Name = "循环", Type = DesignSourceType.Order, OrderKay = "Sale", OrderView = sys._i(DesignOrderView.Master), OrderWhere = "SaleDate|OptTime",
            OrderGroup = "ShopNo", OrderSum = "Consume", LoopType = sys._i(DesignLoopType.Loop) };
        Loop.LoopList.Add(new DesignLoopMeta() { Name = "本期" });
        // This entry shifts OptTime back one day before querying.
        Loop.LoopList.Add(new DesignLoopMeta() { Name = "前一天", DiffField = "OptTime", DiffType = sys._i(DesignDataDateDiff.Day), DiffValue = -1 });
        Info.SourceList.Add(Shop);
        Info.SourceList.Add(Loop);
        SetSales(true);
        try
        {
            AnalyTableList Data = new ModuServiceBI.DesignSource(Connect).GetSource(Info, new smap("OptTime", "2019-07-06", "OptTimeEnd", "2019-07-07"), null, null);
            // Over two days, shop 1001 adds 10 and 46 from its two sections into 56, which the
            // test expects without decimals. Shop 1002 has sales on one day only and keeps 17.00.
            // LastTime is the range start a year earlier.
            Assert.Equal("1001,56,2018-07-06,示例一店;1002,17.00,2018-07-06,示例二店", string.Join(";", Data["门店"].Select(r => string.Join(",", r.GetValue()))));
            Data = new ModuServiceBI.DesignSource(Connect).GetSource(Info, new smap("OptTime", "2019-07-07", "OptTimeEnd", "2019-07-07"), null, Loop);
            // On a single day, the current entry gives 46 and 17, and the previous-day entry finds
            // only shop 1001's 10.
            Assert.Equal("1001,46.00,本期;1002,17.00,本期;1001,10.00,前一天", string.Join(";", Data["循环"].Select(r => string.Join(",", r.GetValue()))));
        }
        finally
        {
            SetSales(false);
        }
    }

    [Fact]
    public void QueryDialogRefusesNonQuerySql()
    {
        DesignQueryMeta Query = new DesignQueryMeta() { Name = "门店", Sql = "SELECT ShopNo FROM Dict_ShopInfo" };
        BaseView Owner = new DesignListEdit() { m_Connect = Connect };
        // The dialog accepts neither a non-SELECT statement nor a SELECT followed by a second
        // statement.
        Assert.False(Confirm(new DesignQuery(Query), Owner, new smap("Sql", "DELETE FROM Analy_DesignInfo")));
        Assert.False(Confirm(new DesignQuery(Query), Owner, new smap("Sql", "SELECT 1; DROP TABLE Analy_DesignInfo")));
        // A refused dialog leaves the meta's SQL as it was.
        Assert.Equal("SELECT ShopNo FROM Dict_ShopInfo", Query.Sql);
    }

    // 数据集对话框默认在“报表”页：未选报表时“查询绑定”没有列
    [Fact]
    public void ReportWhereBindingWithoutReportIsEmpty()
    {
        // With no report chosen, the where binding has no columns.
        Assert.Equal(0, new ModuServiceHtmlChart.Report.ParamHandle(Connect).GetWhereColumn("").size());
    }

    // 导出的文本再导入：同一定义（含换行、引号、中文）
    [Fact]
    public void ExportThenImportGivesSameDefinition()
    {
        // The quotes in the name, together with the SQL's newline and angle brackets below, check
        // that the text format round-trips characters that need escaping.
        DesignInfoMeta Info = NewDesign("T7\"导出\"", DesignType.SheetTable);
        Info.SourceList[0].QueryList.Add(new DesignQueryMeta() { PID = "Q1", Name = "q", Sql = "SELECT '<a>'\nFROM Dict_ShopInfo", SectionType = DesignSectionType.SumSection, SectionKay = "ShopNo" });
        Info.SourceList[0].LoopList.Add(new DesignLoopMeta() { Name = "去年", DiffField = "OptTime", DiffType = sys._i(DesignDataDateDiff.Year), DiffValue = -1 });
        Info.SourceList[0].FieldList.Add(new DesignFieldMeta() { Name = "商品", Field = "ProdNo", Sort = 1 });
        string Text = DesignSerialize.Serialize(Info);
        DesignInfoMeta Back = DesignSerialize.Deserialize(Text);
        // Serializing the imported copy reproduces the same text, so the format loses nothing it
        // writes.
        Assert.Equal(Text, DesignSerialize.Serialize(Back));
        // Import gives a new SID. Since the texts still match, the SID is not part of the text.
        Assert.NotEqual(Info.SID, Back.SID);
        Assert.Equal("SELECT '<a>'\nFROM Dict_ShopInfo", Back.SourceList[0].QueryList[0].Sql);
        // ReportType on the imported copy reads SheetTable, the DesignType it was exported with.
        Assert.Equal(DesignType.SheetTable, Back.ReportType);
        Assert.Equal(-1, Back.SourceList[0].LoopList[0].DiffValue);
    }

    // 编辑界面选的类型（ReportType）即菜单所读的 DesignType
    [Fact]
    public void SavedSingleDefinitionIsMenuItemUnderCategory()
    {
        DesignListEdit Edit = new DesignListEdit() { m_Connect = Connect };
        Edit.SetCateNo("01");
        Edit.Show();
        DesignInfoMeta Info = Get<DesignInfoMeta>(Edit, "m_DesignInfo");
        try
        {
            FormSimpHandle Form = Get<FormSimpHandle>(Edit, "m_ViewFrom");
            // The form's ReportType field sets the DesignType that the menu reads.
            Form.SetData(new smap("DesignName", "T7单一", "ReportType", sys._i(DesignType.Single)));
            Click(Form, "保存");
            ChartMenuView Menu = new ChartMenuView() { m_Connect = Connect };
            Menu.AddExtend(new ChartMenuExtend());
            BaseMenu.CroupMeta Croup = Menu.GetCroupList().Single(s => s.Name == "销售分析");
            // The menu item's Kay is the definition's SID.
            Assert.Equal(Info.SID, Croup.MenuList.Single(s => s.Name == "T7单一").Kay);
        }
        finally
        {
            DelDesign(Info.SID);
        }
    }
}
