/*
 * Tests KPI assessment plans through their own views. SavePlan fills the plan form and presses
 * save, and the tests then read the stored rows back. QueryActual runs the assessment query over a
 * date range. Every test that saves a plan deletes it in finally by the number the form shows
 * after saving. The query test first seeds three sales with SetSales, because the query measures
 * plans against stored sales, and removes them again at the end.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ModuBase;
using ModuConfig;
using ModuControl;
using ModuData;
using ModuHandleAnaly;
using ModuServiceViewAnaly;
using ModuViewForm;
using Xunit;
using static TestUtil;

// 经营管理·考核（014）：考核方案、考核项、考核查询（torteria_test 库）
[Collection("TorteRia")]
public class AnalyKpiTests
{
    // 2018-04-02（周一）一店 法式长棍×2 24 现金；04-03 一店 芝士蛋糕 128 微信；04-04 二店 牛角包×4 34 现金
    private static void SetSales(bool Add)
    {
        vstring SID = new vstring("T6S1", "T6S2", "T6S3");
        DBSql Sql = new DBSql();
        // The three sale numbers are deleted from all three tables before any insert, so the seed
        // can run again after an aborted test. With Add false this delete is all SetSales does,
        // which is how cleanup uses it.
        foreach (string Table in new[] { "Buy_SaleMaster", "Buy_SaleDetail", "Buy_SalePay" }) Sql.AddDel(Table, new DBWhere("SID", SID));
        if (Add)
        {
            Sql.AddInsert("Buy_SaleMaster", new vmap() { new smap("SID", "T6S1", "ShopNo", "1001", "Consume", "24", "OptTime", "2018-04-02 10:00:00"),
                new smap("SID", "T6S2", "ShopNo", "1001", "Consume", "128", "OptTime", "2018-04-03 15:00:00"), new smap("SID", "T6S3", "ShopNo", "1002", "Consume", "34", "OptTime", "2018-04-04 09:00:00") });
            Sql.AddInsert("Buy_SaleDetail", new vmap() { new smap("SID", "T6S1", "PID", "1", "ProdNo", "100001", "ItemCnt", "2", "ItemSum", "24"),
                new smap("SID", "T6S2", "PID", "1", "ProdNo", "100005", "ItemCnt", "1", "ItemSum", "128"), new smap("SID", "T6S3", "PID", "1", "ProdNo", "100002", "ItemCnt", "4", "ItemSum", "34") });
            // Only the second sale pays with code 9902, the code the second assessment item is
            // limited to, so only shop 1001 gets a value for that item.
            Sql.AddInsert("Buy_SalePay", new vmap() { new smap("SID", "T6S1", "PID", "1", "PayNo", "0", "PayAmt", "24"),
                new smap("SID", "T6S2", "PID", "1", "PayNo", "9902", "PayAmt", "128"), new smap("SID", "T6S3", "PID", "1", "PayNo", "0", "PayAmt", "34") });
        }
        Exec(Sql);
    }

    private static void DelPlan(string PlanNo)
    {
        DBSql Sql = new DBSql();
        // Clears every table the tests read a saved plan from, all keyed by PlanNo.
        foreach (string Table in new[] { "KPI_PlanInfo", "KPI_PlanShop", "KPI_PlanDay", "KPI_PlanAssess" }) Sql.AddDel(Table, new DBWhere("PlanNo", PlanNo));
        Exec(Sql);
    }

    // 考核管理保存一个方案，返回方案编号
    private static string SavePlan(smap Info, string TargetList, vmap Target, vmap Assess)
    {
        FormViewList Form = (FormViewList)Open<KpiPlanView>().Controls[0];
        Form.GetLayoutBind().SetData(Info);
        // TargetList names the grid that holds the targets: ShopList holds one target per shop,
        // and in ShopDayList each row carries day-of-month columns.
        Form.GetLayoutBind().SetFieldSource(TargetList, Target);
        Form.GetLayoutBind().SetFieldSource("AssessList", Assess);
        Click(Form, "保存");
        // PlanNo is read back only after saving, and the tests use it to find every stored row.
        return Form.GetLayoutBind().GetFieldValue("PlanNo");
    }

    private static vmap Assess()
    {
        // Each item goes through KpiPlanAssessMeta and back to a row. The first counts sales at
        // coefficient 1; the second counts payments with code 9902 at coefficient 0.5.
        return new vmap() { new KpiPlanAssessMeta(new smap("Name", "销售额", "Type", "0", "Coef", "1")).GetValue(), new KpiPlanAssessMeta(new smap("Name", "微信", "Type", "6", "Coef", "0.5", "LimitPay", "9902")).GetValue() };
    }

    // 考核查询：日期区间内每个方案、门店、考核期一行
    private static vmap QueryActual(DateTime From, DateTime To)
    {
        KpiListView View = Open<KpiListView>();
        // The first date picker in the view is taken as the start and the last as the end.
        All<DateTimePicker>(View).First().Value = From;
        All<DateTimePicker>(View).Last().Value = To;
        Query(View);
        return Get<ListViewData>(View, "m_OrderList").GetData();
    }

    // 每周目标：门店目标、考核项存入各表，目标总额为门店目标之和
    [Fact]
    public void PlanViewSavesWeekPlanWithShopTargets()
    {
        string PlanNo = SavePlan(new smap("PlanName", "T6周考核", "FreqType", "1", "StartTime", "2018-04-01", "EndTime", "2018-04-30"), "ShopList",
            new vmap() { new smap("ShopNo", "1001", "ShopName", "示例一店", "TargetValue", "200"), new smap("ShopNo", "1002", "ShopName", "示例二店", "TargetValue", "100") }, Assess());
        try
        {
            // The total is the sum of the shop targets, 200 + 100 = 300, stored with two decimals.
            Assert.Equal("300.00", Rows("KPI_PlanInfo", new DBWhere("PlanNo", PlanNo), null).GetTop()["TargetSum"]);
            Assert.Equal("1001 200.00,1002 100.00", string.Join(",", Rows("KPI_PlanShop", new DBWhere("PlanNo", PlanNo), "ShopNo").Select(s => s["ShopNo"] + " " + s["TargetValue"])));
            // The first item has no LimitPay, so Trim drops the trailing space its empty field
            // leaves. Coefficients come back with four decimals.
            Assert.Equal("销售额 0 1.0000,微信 6 0.5000 9902", string.Join(",", Rows("KPI_PlanAssess", new DBWhere("PlanNo", PlanNo), "PID").Select(s => (s["Name"] + " " + s["Type"] + " " + s["Coef"] + " " + s["LimitPay"]).Trim())));
        }
        finally
        {
            DelPlan(PlanNo);
        }
    }

    // 按日设定：每月各号的目标存为 KPI_PlanDay
    [Fact]
    public void PlanViewSavesDailyTargets()
    {
        string PlanNo = SavePlan(new smap("PlanName", "T6按日", "FreqType", "3", "StartTime", "2018-04-01", "EndTime", "2018-04-30"), "ShopDayList",
            new vmap() { new smap("ShopNo", "1001", "ShopName", "示例一店", "2", "50", "3", "60") }, Assess());
        try
        {
            // The day columns become target rows: 50 on day 2 plus 60 on day 3 gives a total of
            // 110.
            Assert.Equal("110.00", Rows("KPI_PlanInfo", new DBWhere("PlanNo", PlanNo), null).GetTop()["TargetSum"]);
            Assert.Equal("1001 2 50.00,1001 3 60.00", string.Join(",", Rows("KPI_PlanDay", new DBWhere("PlanNo", PlanNo), "TargetDay").Select(s => s["ShopNo"] + " " + s["TargetDay"] + " " + s["TargetValue"])));
        }
        finally
        {
            DelPlan(PlanNo);
        }
    }

    [Fact]
    public void AssessDialogSetsItem()
    {
        KpiPlanAssessMeta Info = new KpiPlanAssessMeta() { Coef = 1 };
        // Confirm drives the dialog with the given field values and returns whether it accepted
        // them. The next assertion checks that the values were written into Info.
        Assert.True(Confirm(new KpiPlanAssess(Info), new KpiPlanView() { m_Connect = Connect }, new smap("Name", "微信", "Type", "6", "Coef", "0.5", "LimitPay", "9902", "HourRange", "10,11")));
        // Type 6 reads back as the enum name Pay, and the coefficient 0.5 replaces the initial 1.
        Assert.Equal("微信 Pay 0.5 9902 10,11", Info.Name + " " + Info.Type + " " + Info.Coef + " " + Info.LimitPay + " " + Info.HourRange);
    }

    // 考核查询：周目标对销售，完成 = 销售额 + 微信付款 × 0.5
    [Fact]
    public void ListViewShowsWeekTargetAgainstSales()
    {
        SetSales(true);
        string PlanNo = SavePlan(new smap("PlanName", "T6周考核", "FreqType", "1", "StartTime", "2018-04-01", "EndTime", "2018-04-30"), "ShopList",
            new vmap() { new smap("ShopNo", "1001", "TargetValue", "200"), new smap("ShopNo", "1002", "TargetValue", "100") }, Assess());
        try
        {
            // The query gives one row per plan, shop and week. Filtering on PlanNo ignores other
            // plans in the same database.
            vmap Data = QueryActual(new DateTime(2018, 4, 2), new DateTime(2018, 4, 8)).Where(s => s["PlanNo"] == PlanNo);
            // Shop 1001 sold 24 + 128 = 152, and its 128 paid with code 9902 adds 128 × 0.5 = 64,
            // so its actual is 216 against 200 and its speed is 108. Shop 1002 has only 34 in
            // cash, so actual and speed are both 34 against 100.
            Assert.Equal("1001 2018-04-02 200 216 108;1002 2018-04-02 100 34 34", string.Join(";", Data.Select(s => s["ShopNo"] + " " + s["TargetDay"] + " " + s["TargetValue"] + " " + s["ActualValue"] + " " + s["ActualSpeed"])));
            // SubData is a serialized list that holds each item's raw value before its coefficient
            // is applied, so it shows 128 rather than 64.
            Assert.Equal("销售额 152,微信 128", string.Join(",", sys.stringTovmap(Data[0]["SubData"]).Select(s => s["Name"] + " " + s["Value"])));
        }
        finally
        {
            DelPlan(PlanNo);
            SetSales(false);
        }
    }

    [Fact]
    public void PlanWithoutSalesHasZeroActualAndSpeed()
    {
        string PlanNo = SavePlan(new smap("PlanName", "T6无销售", "FreqType", "0", "StartTime", "2018-05-01", "EndTime", "2018-05-31"), "ShopList",
            new vmap() { new smap("ShopNo", "1002", "TargetValue", "80") }, Assess());
        try
        {
            vmap Data = QueryActual(new DateTime(2018, 5, 1), new DateTime(2018, 5, 2)).Where(s => s["PlanNo"] == PlanNo);
            // With FreqType 0 each day gets its own row carrying the full target. A plan with no
            // sales still gets these rows, with zero actual and zero speed.
            Assert.Equal("2018-05-01 80 0 0;2018-05-02 80 0 0", string.Join(";", Data.Select(s => s["TargetDay"] + " " + s["TargetValue"] + " " + s["ActualValue"] + " " + s["ActualSpeed"])));
        }
        finally
        {
            DelPlan(PlanNo);
        }
    }
}
