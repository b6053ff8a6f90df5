/*
 * Runs xUnit tests over the cost module: category, item and plan setup, filling in amounts,
 * import, and the per-shop report. Each test calls SetCost(true) to replace a fixed set of
 * T6-prefixed categories, items and plans, and calls SetCost(false) in finally to remove them. The
 * forms are driven directly: data is pushed into their bindings, buttons are clicked by caption
 * through TestUtil helpers, and the saved table rows are read back and compared as joined strings.
 * The class belongs to the TorteRia collection, so xUnit does not run it in parallel with other
 * tests of that collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ModuBase;
using ModuConfig;
using ModuData;
using ModuHandleAnaly;
using ModuServiceView;
using ModuServiceViewAnaly;
using ModuViewForm;
using Xunit;
using static TestUtil;

// 经营管理·费用（014）：设置、填报、导入、统计（torteria_test 库；对话框不弹出，测试代按确定）
[Collection("TorteRia")]
public class AnalyCostTests
{
    // 项目 T601 水费 0..500、T602 电费 固定 100/200；方案 T6P1 按门店（一店、二店），T6P2 汇总
    private static void SetCost(bool Add)
    {
        // All deletes and inserts are queued on one DBSql and run together by Exec. Detail and
        // plan-item rows are removed before the masters, plans, items and categories they refer
        // to. The keys also cover T6P3 and T62, which tests create themselves, and deleting items
        // by CateNo T61 also removes T603. So SetCost(false) clears the rows these tests add under
        // those keys.
        DBSql Sql = new DBSql();
        Sql.AddDel("Cost_FillDetail", new DBWhere("SubNo", new vstring("T601", "T602")));
        Sql.AddDel("Cost_FillMaster", new DBWhere("PlanNo", new vstring("T6P1", "T6P2", "T6P3")));
        Sql.AddDel("Cost_PlanItem", new DBWhere("PlanNo", new vstring("T6P1", "T6P2", "T6P3")));
        Sql.AddDel("Cost_PlanInfo", new DBWhere("PlanNo", new vstring("T6P1", "T6P2", "T6P3")));
        Sql.AddDel("Cost_SubInfo", new DBWhere("CateNo", "T61"));
        Sql.AddDel("Cost_SubCate", new DBWhere("CateNo", new vstring("T61", "T62")));
        if (Add)
        {
            Sql.AddInsert("Cost_SubCate", new smap("CateNo", "T61", "CateName", "水电"));
            // LimitTyep 1 bounds the amount by LimitMin and LimitMax; 2 limits it to the
            // comma-separated LimitTemp values. The refusal test relies on 501 and 150 falling
            // outside these limits.
            Sql.AddInsert("Cost_SubInfo", new vmap() { new smap("SubNo", "T601", "SubName", "水费", "CateNo", "T61", "LimitTyep", "1", "LimitMin", "0", "LimitMax", "500"),
                new smap("SubNo", "T602", "SubName", "电费", "CateNo", "T61", "LimitTyep", "2", "LimitTemp", "100,200") });
            // The import and report tests expect the shop columns 示例一店 and 示例二店 to map to 1001 and
            // 1002.
            Sql.AddInsert("Cost_PlanInfo", new vmap() { new smap("PlanNo", "T6P1", "PlanName", "门店填报", "CollType", "0", "CollShop", "1001,1002"), new smap("PlanNo", "T6P2", "PlanName", "汇总填报", "CollType", "1") });
            Sql.AddInsert("Cost_PlanItem", new vmap() { new smap("PlanNo", "T6P1", "SubNo", "T601"), new smap("PlanNo", "T6P1", "SubNo", "T602"), new smap("PlanNo", "T6P2", "SubNo", "T601") });
        }
        Exec(Sql);
    }

    // 填报对话框：建好界面后填主表与各项目金额，按确定；无规定值的水费可在格中键入
    private static bool Fill(CostFillView Box, BaseView Owner, smap Master, smap Value)
    {
        Box.Show(Owner);
        FormSimpEdit Form = Get<FormSimpEdit>(Box, "m_ViewFrom");
        Form.SetData(Master);
        Form.GetVListView("SubList").SetData(Value);
        DataGridView Grid = (DataGridView)Form.GetVListView("SubList").GetControl();
        // Grid rows are tagged with their item number, and column 1 holds the amount. First throws
        // if the plan has no T601 row; every caller uses plan T6P1, which includes it.
        Grid.CurrentCell = Grid.Rows.Cast<DataGridViewRow>().First(s => (string)s.Tag == "T601").Cells[1];
        // Starting and ending an edit on the water cell checks that an item without fixed amounts
        // accepts typed input. EndEdit also commits the cell before Confirm runs.
        Assert.True(Grid.BeginEdit(true));
        Grid.EndEdit();
        // The tests assert this result: true when the fill is saved, false when a check refuses
        // it.
        return Form.Confirm();
    }

    [Fact]
    public void CateViewSavesCategoryUnderParent()
    {
        SetCost(true);
        try
        {
            CostCateView View = Open<CostCateView>();
            FormViewTree Form = (FormViewTree)View.Controls[0];
            Form.GetLayoutBind().SetData(new smap("PareNo", "T61", "CateNo", "T62", "CateName", "燃气"));
            Click(Form, "保存");
            Assert.Equal("T61", Rows("Cost_SubCate", new DBWhere("CateNo", "T62"), null).GetTop()["PareNo"]);

            // 放回顶层
            ComboBox Pare = All<ComboBox>(Form).Single();
            Pare.SelectedIndex = Pare.FindStringExact("顶层");
            Click(Form, "保存");
            // A category moved to the top level is stored with an empty PareNo, not null.
            Assert.Equal("", Rows("Cost_SubCate", new DBWhere("CateNo", "T62"), null).GetTop()["PareNo"]);
        }
        finally
        {
            SetCost(false);
        }
    }

    [Fact]
    public void InfoViewSavesItemWithFixedAmounts()
    {
        SetCost(true);
        try
        {
            CostInfoView View = Open<CostInfoView>();
            FormViewMultList Form = (FormViewMultList)View.Controls[0];
            Form.GetLayoutBind().SetData(new smap("CateNo", "T61", "SubNo", "T603", "SubName", "燃气费", "LimitTyep", "2", "LimitTemp", "50,80"));
            Click(Form, "保存");
            smap Row = Rows("Cost_SubInfo", new DBWhere("SubNo", "T603"), null).GetTop();
            // The fixed amounts are stored as the same comma-separated text that was entered.
            Assert.Equal("燃气费|2|50,80", Row["SubName"] + "|" + Row["LimitTyep"] + "|" + Row["LimitTemp"]);
        }
        finally
        {
            SetCost(false);
        }
    }

    [Fact]
    public void PlanViewSavesPlanWithShopsAndItems()
    {
        SetCost(true);
        try
        {
            CostPlanView View = Open<CostPlanView>();
            FormViewList Form = (FormViewList)View.Controls[0];
            Form.GetLayoutBind().SetData(new smap("PlanNo", "T6P3", "PlanName", "二店填报", "CollType", "0", "CollShop", "1002"));
            // The plan's items come from the SubList field source, not from SetData. The expected
            // "T601,T602" assumes the items are read back in SubNo order.
            Form.GetLayoutBind().SetFieldSource("SubList", new vmap() { new smap("SubNo", "T601", "SubName", "水费"), new smap("SubNo", "T602", "SubName", "电费") });
            Click(Form, "保存");
            Assert.Equal("1002", Rows("Cost_PlanInfo", new DBWhere("PlanNo", "T6P3"), null).GetTop()["CollShop"]);
            Assert.Equal("T601,T602", Rows("Cost_PlanItem", new DBWhere("PlanNo", "T6P3"), "SubNo").Tovstring("SubNo").ToStr(","));
        }
        finally
        {
            SetCost(false);
        }
    }

    // 填报管理：新填报存单并显示在列表，修改后明细随之改变
    [Fact]
    public void ListViewFillsNewOrderAndEditsIt()
    {
        SetCost(true);
        try
        {
            CostListView View = Open<CostListView>();
            Click(View, "门店填报");   // 新填报 › 方案
            // GetMenuValue("NewFill") returns the plan number picked by the click above, and the
            // dialog is built from it. Water 36.5 lies within 0..500 and electricity 200 is one of
            // the fixed amounts, so this fill must be accepted.
            Assert.True(Fill(new CostFillView(new CostOpera(Connect).PlanInfo.GetInfo((string)Call(View, "GetMenuValue", "NewFill"))), View, new smap("CostDate", "2018-03-05", "ShopNo", "1002"), new smap("T601", "36.5", "T602", "200")));
            Query(View);
            // Single requires exactly one T6P1 order in the list after Query refreshes it.
            smap Order = Get<ModuControl.ListViewData>(View, "m_OrderList").GetData().Single(s => s["PlanNo"] == "T6P1");
            Assert.Equal("2018-03-05|1002", Order["CostDate"] + "|" + Order["ShopNo"]);

            // Opening by SID edits the saved order. Only the note is set, so date and shop keep
            // their saved values. Clearing electricity removes its detail row, leaving T601 stored
            // with two decimals as 40.00.
            Assert.True(Fill(new CostFillView(Order["SID"]), View, new smap("OptNote", "改"), new smap("T601", "40", "T602", "")));
            Assert.Equal("T601 40.00", string.Join(";", Rows("Cost_FillDetail", new DBWhere("SID", Order["SID"]), "SubNo").Select(s => s["SubNo"] + " " + s["SubValue"])));
            smap Master = Rows("Cost_FillMaster", new DBWhere("SID", Order["SID"]), null).GetTop();
            Assert.Equal("2018-03-05|1002|改", Master["CostDate"] + "|" + Master["ShopNo"] + "|" + Master["OptNote"]);
        }
        finally
        {
            SetCost(false);
        }
    }

    // 新填报：点开编辑中的电费格，在规定值的弹窗里点另一个金额再确定，存下所点的金额
    [Fact]
    public void ClickedFixedAmountIsSaved()
    {
        SetCost(true);
        try
        {
            // The dialog is built here instead of through Fill, because clicking the electricity
            // cell must open the fixed-amount popup rather than accept typed input.
            CostFillView Box = new CostFillView(new CostOpera(Connect).PlanInfo.GetInfo("T6P1"));
            Box.Show(Open<CostListView>());
            FormSimpEdit Form = Get<FormSimpEdit>(Box, "m_ViewFrom");
            Form.SetData(new smap("CostDate", "2018-03-05", "ShopNo", "1001"));
            Form.GetVListView("SubList").SetData(new smap("T602", "100"));
            DataGridView Grid = (DataGridView)Form.GetVListView("SubList").GetControl();
            Grid.CurrentCell = Grid.Rows.Cast<DataGridViewRow>().First(s => (string)s.Tag == "T602").Cells[1];
            Assert.True(Grid.BeginEdit(true));   // Mono 单击当前格先开始编辑，再报单击
            Form Shown = new Form();
            Shown.Show();   // 有可见窗体时弹窗才模态弹出：点 200 后确定
            EventHandler Idle = null;
            // The handler runs once inside the popup's modal loop. It unsubscribes first, so later
            // idle events do nothing. It then selects row 1, the second fixed amount 200, and
            // presses the popup's accept button.
            Idle = (o, e) =>
            {
                Application.Idle -= Idle;
                ModuControl.PopupSelect Popup = Application.OpenForms.OfType<ModuControl.PopupSelect>().Single();
                DataGridView List = All<DataGridView>(Popup).Single();
                List.CurrentCell = List.Rows[1].Cells[0];
                ((Button)Popup.AcceptButton).PerformClick();
            };
            Application.Idle += Idle;
            // Invoking the protected OnCellClick stands in for the mouse click. The modal popup
            // blocks this call until it closes, so the idle handler must be subscribed beforehand.
            Call(Grid, "OnCellClick", new DataGridViewCellEventArgs(1, Grid.CurrentCell.RowIndex));
            Shown.Dispose();
            Assert.True(Form.Confirm());
            // The detail lookup is not filtered by SID; it relies on SetCost having removed
            // earlier T602 rows. Seeing 200 rather than the initial 100 shows that the clicked
            // amount was kept.
            Assert.Equal("T602 200.00", string.Join(";", Rows("Cost_FillDetail", new DBWhere("SubNo", "T602"), "SubNo").Select(s => s["SubNo"] + " " + s["SubValue"])));
        }
        finally
        {
            SetCost(false);
        }
    }

    [Fact]
    public void FillOutsideItemLimitIsRefused()
    {
        SetCost(true);
        try
        {
            CostListView View = Open<CostListView>();
            CostPlanInfoMeta Plan = new CostOpera(Connect).PlanInfo.GetInfo("T6P1");
            // 501 is one above the water maximum of 500, and 150 is not one of the fixed
            // electricity amounts 100 and 200. Each attempt uses a new dialog, and neither may
            // leave a master row.
            Assert.False(Fill(new CostFillView(Plan), View, new smap("CostDate", "2018-03-05", "ShopNo", "1001"), new smap("T601", "501")));
            Assert.False(Fill(new CostFillView(Plan), View, new smap("CostDate", "2018-03-05", "ShopNo", "1001"), new smap("T602", "150")));
            Assert.Empty(Rows("Cost_FillMaster", new DBWhere("PlanNo", "T6P1"), null));
        }
        finally
        {
            SetCost(false);
        }
    }

    [Fact]
    public void ShopPlanFillWithoutShopIsRefused()
    {
        SetCost(true);
        try
        {
            // T6P1 is a per-shop plan (CollType 0), so an empty ShopNo must be refused even with a
            // valid water amount of 10.
            Assert.False(Fill(new CostFillView(new CostOpera(Connect).PlanInfo.GetInfo("T6P1")), Open<CostListView>(), new smap("CostDate", "2018-03-05", "ShopNo", ""), new smap("T601", "10")));
            Assert.Empty(Rows("Cost_FillMaster", new DBWhere("PlanNo", "T6P1"), null));
        }
        finally
        {
            SetCost(false);
        }
    }

    // 导入：按门店的列转成每店一张单，空值与 0 不记
    [Fact]
    public void ImportTransposesShopColumnsIntoOneOrderPerShop()
    {
        SetCost(true);
        try
        {
            string Err;
            // The first column names the item, and each further column names a shop. On failure,
            // Err becomes the assertion message. Shop two's electricity of 0 is skipped, so that
            // shop gets only its water row of 30.
            Assert.True(new CostImportData(Connect, "2018-03-06", "T6P1").GetBind().Import("费用名称,示例一店,示例二店\n水费,12,30\n电费,100,0\n", out Err), Err);
            // The expected string fixes the order as 1001 then 1002, and the Master[0] and
            // Master[1] lookups below depend on that order.
            vmap Master = Rows("Cost_FillMaster", new DBWhere("PlanNo", "T6P1"), "ShopNo");
            Assert.Equal("1001 2018-03-06,1002 2018-03-06", string.Join(",", Master.Select(s => s["ShopNo"] + " " + s["CostDate"])));
            Assert.Equal("T601 12.00,T602 100.00", string.Join(",", Rows("Cost_FillDetail", new DBWhere("SID", Master[0]["SID"]), "SubNo").Select(s => s["SubNo"] + " " + s["SubValue"])));
            Assert.Equal("T601 30.00", string.Join(",", Rows("Cost_FillDetail", new DBWhere("SID", Master[1]["SID"]), "SubNo").Select(s => s["SubNo"] + " " + s["SubValue"])));
        }
        finally
        {
            SetCost(false);
        }
    }

    // 填报统计：按门店汇总的交叉表，末行合计
    [Fact]
    public void ReportPivotsShopsAgainstItems()
    {
        SetCost(true);
        try
        {
            string Err;
            // Over 6 and 7 March, shop 1001 has water 12 + 8 = 20 and electricity 100, and shop
            // 1002 has 30 and 200. So the totals row reads 50 and 300.
            Assert.True(new CostImportData(Connect, "2018-03-06", "T6P1").GetBind().Import("费用名称,示例一店,示例二店\n水费,12,30\n电费,100,200\n", out Err), Err);
            Assert.True(new CostImportData(Connect, "2018-03-07", "T6P1").GetBind().Import("费用名称,示例一店\n水费,8\n", out Err), Err);
            CostReportView View = Open<CostReportView>();
            // Every date picker is set to 6 March, then the last one to 7 March. The query spans
            // both import dates as long as the last picker is the end of the range.
            foreach (DateTimePicker Date in All<DateTimePicker>(View)) Date.Value = new DateTime(2018, 3, 6);
            All<DateTimePicker>(View).Last().Value = new DateTime(2018, 3, 7);
            Query(View);
            DataGridView Grid = All<DataGridView>(View).Single();
            Assert.Equal("门店编号,门店名称,水费,电费", string.Join(",", Grid.Columns.Cast<DataGridViewColumn>().Select(s => s.HeaderText)));
            // The totals row leaves the shop name cell empty.
            Assert.Equal("1001,示例一店,20,100;1002,示例二店,30,200;合计,,50,300", string.Join(";", Grid.Rows.Cast<DataGridViewRow>().Select(r => string.Join(",", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value)))));
        }
        finally
        {
            SetCost(false);
        }
    }
}
