/*
 * Tests the front-desk shift handover against the shared test database, with Config.ShiftSID as
 * shared state. The constructor opens a shift for shop 1001 and user "rare" and stores its id in
 * Config.ShiftSID. It then writes one sale, one card top-up and one prepayment into that shift.
 * Each test reads the shift through the handover page's handler or the shift opera. Dispose
 * deletes those rows and every shift log, master and cash row of the shift, so the next test
 * starts from a freshly opened shift.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DaltaTorRare;
using DaltaTorRare.Shift;
using ModuBase;
using ModuClientView;
using ModuConfig;
using ModuHandleCorp;
using ModuHandleRare;
using TorteRia;
using Xunit;
using static TestUtil;

// 前台班次交接（011）：测试开的班次里一张现金 30 + 卡 20 的销售单、一笔现金 300 的充值、一笔现金 10 的预订付款
[Collection("TorteRia")]
public class RareTests : IDisposable
{
    /// <summary>
    /// Id of the shift opened for this test instance; every seeded row and every cleanup statement
    /// is keyed by it.
    /// </summary>
    private readonly string m_ShiftSID;

    /// <summary>
    /// The seeded takings give cash 30 + 300 + 10 = 340 and card 20. The summary and print
    /// assertions in the handover test depend on exactly these amounts.
    /// </summary>
    public RareTests()
    {
        // The shift id is also put into Config.ShiftSID, a global that both this class and the
        // sale tests change. Sharing the "TorteRia" xUnit collection keeps the two classes from
        // running in parallel.
        m_ShiftSID = new ShiftBuyOpera(Connect).OpenShift("1001", "rare");
        Config.ShiftSID = m_ShiftSID;
        DBSql Sql = new DBSql();
        Sql.AddInsert("Buy_SaleMaster", new smap("SID", "RT1", "ShopNo", "1001", "Consume", "50", "OptTime", sys.GetTime(), "ShiftSID", m_ShiftSID));
        Sql.AddInsert("Buy_SalePay", new smap("SID", "RT1", "PID", "1", "PayNo", "0", "PayAmt", "30"));
        Sql.AddInsert("Buy_SalePay", new smap("SID", "RT1", "PID", "2", "PayNo", "1", "PayAmt", "20"));
        Sql.AddInsert("Card_IncomeOrder", new smap("IncomeSID", "RT2", "CardNo", "80000002", "ShopNo", "1001", "IncomeAmt", "300", "ShiftSID", m_ShiftSID));
        Sql.AddInsert("Card_IncomePay", new smap("IncomeSID", "RT2", "PayNo", "0", "PayAmt", "300"));
        Sql.AddInsert("Buy_PrePay", new smap("SID", "RT3", "PID", "1", "PayNo", "0", "PayAmt", "10", "ShiftSID", m_ShiftSID));
        // All inserts go to the database in one Exec call, after the shift is open, because the
        // rows carry its id.
        Exec(Sql);
    }

    /// <summary>
    /// The seeded rows are removed by their fixed ids RT1–RT3, and the shift rows by the shift id.
    /// This covers the log, master and cash rows that saving a handover writes.
    /// </summary>
    public void Dispose()
    {
        DBSql Sql = new DBSql();
        Sql.AddDel("Buy_SaleMaster", new DBWhere("SID", "RT1"));
        Sql.AddDel("Buy_SalePay", new DBWhere("SID", "RT1"));
        Sql.AddDel("Card_IncomeOrder", new DBWhere("IncomeSID", "RT2"));
        Sql.AddDel("Card_IncomePay", new DBWhere("IncomeSID", "RT2"));
        Sql.AddDel("Buy_PrePay", new DBWhere("SID", "RT3"));
        foreach (string Table in new[] { "Rare_ShiftLog", "Rare_ShiftMaster", "Rare_ShiftCash" }) Sql.AddDel(Table, new DBWhere("ShiftSID", m_ShiftSID));
        Exec(Sql);
    }

    // 交接页列出本班各支付方式的收款（销售、充值、预订）与班结明细；交接后班次关闭，不能再交接；打印班结单
    [Fact]
    public void ShiftHandoverSavesTakingsAndClosesShift()
    {
        // The handover page is reached through ManageView, as the app does, and its private
        // m_Handle is read by reflection to drive the handler directly.
        ManageView Manage = new ManageView();
        Manage.Init(new Form(), Connect);
        Manage.SetMainPage(new RareShiftView());
        RareShiftView View = (RareShiftView)Manage.GetActivityView();
        ShiftHandle Handle = Get<ShiftHandle>(View, "m_Handle");
        RareShiftCashList Cash = Handle.GetShiftList();
        // Cash is expected to be 340, which is the sale's 30 plus the top-up's 300 plus the
        // prepay's 10. Card is expected to be 20, from the second sale payment. The order of the
        // list is part of the expectation.
        Assert.Equal("现金:340,卡支付:20", string.Join(",", Cash.Select(s => s.PayName + ":" + s.Balance)));
        Assert.Contains(Handle.GetShiftDetail(), s => s.Group == "现购" && s.ItemList.Any(i => i.Name == "现购金额" && i.Value == "50.00"));

        // Setting the top row's handed-over amount to 25, against 340 taken, makes only the cash
        // pay type show up as differing.
        Cash.GetTop().TurnAmt = 25;
        Assert.Equal("现金", Handle.GetShiftDiff().ToStr(","));
        string Err;
        Assert.True(Handle.VerifShift(out Err), Err);
        // A successful save returns a non-null result. The saved cash row must hold the 25
        // entered, and afterward the shift no longer counts as active for shop 1001.
        Assert.NotNull(Handle.SaveShift(out Err));
        Assert.Equal("25.00", Rows("Rare_ShiftCash", new DBWhere("ShiftSID", m_ShiftSID), "PayNo").GetTop()["TurnAmt"]);
        Assert.False(new ShiftBuyOpera(Connect).VerifActivityShift("1001", m_ShiftSID));
        // A second handover of the same shift is refused by both the check and the save, which
        // returns null.
        Assert.False(Handle.VerifShift(out Err));
        Assert.Equal("当前班次已交接！", Err);
        Assert.Null(Handle.SaveShift(out Err));

        // The receipt printer writes to a log file. It is deleted first so the assertions read
        // only this print.
        string Log = ReceiptPrint.ReceiptPrinter.LogFile;
        if (File.Exists(Log)) File.Delete(Log);
        Handle.PrintShift(m_ShiftSID);
        // The printed totals are cash 340 and handover 360, which is 340 cash plus 20 card.
        Assert.Contains("现金合计：340.00", File.ReadAllText(Log));
        Assert.Contains("上缴合计：360.00", File.ReadAllText(Log));
    }

    // 开班：收银员已有当班班次时沿用，交接后再开为新班次
    [Fact]
    public void OpenShiftReusesOpenShift()
    {
        // Opening again for the same shop and user gives back the shift from the constructor
        // instead of a new id.
        ShiftBuyOpera Opera = new ShiftBuyOpera(Connect);
        Assert.Equal(m_ShiftSID, Opera.OpenShift("1001", "rare"));
        Assert.True(Opera.VerifActivityShift("1001", m_ShiftSID));
        // The shift counts as active only for the shop it was opened in.
        Assert.False(Opera.VerifActivityShift("1002", m_ShiftSID));
    }
}
