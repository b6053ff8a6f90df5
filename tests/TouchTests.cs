/*
 * Drives the touch-screen order query page as a cashier would, by clicking elements in its header,
 * footers and popups. Each test starts with four inserted sale orders for shop 1001 and 1002: TT1
 * and TT4 today, TT2 three days earlier, TT3 today in the other shop, and TT4 already refunded.
 * Dispose deletes them and closes every open form. SaleQuery answers the page's queries and
 * refunds straight from the test tables. SaleView fills the page parameters and lets each test
 * adjust them through Custom or make refunds fail through Refuse. The helpers find the page's HTML
 * controls and its private list handler and read the listed orders.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DaltaTor;
using DevExpress.XtraEditors;
using ModuBase;
using ModuClientView;
using ModuControl;
using ModuHandleOrder;
using NorleZo;
using TorteRia;
using Xunit;
using static TestUtil;

// 前台触屏页面（002）与单据查询（003）：经页头、页脚、弹窗的点击，如收银员操作；单据为测试插入的今天、3 天前的销售单
[Collection("TorteRia")]
public class TouchTests : IDisposable
{
    // 现购单据的查询与退款：ExchType 1（已退）为标记 1 的单据，已退的不能再退
    private class SaleQuery : BaseShopQueryInter, BaseShopRefundInter
    {
        /// <summary>
        /// The caller's filter is merged with the shop number, so orders of other shops are never
        /// listed.
        /// </summary>
        public vmap QueryOrderList(string ShopNo, DBWhere Where) => QueryOrderList(DBWhere.Merge(Where, new DBWhere("ShopNo", ShopNo)));
        public vmap QueryOrderList(DBWhere Where) => Rows("Buy_SaleMaster", Where, "SID");
        /// <summary>
        /// A badge query is the shop query narrowed by ExchType. Badge 1 therefore lists only TT4,
        /// the refunded order.
        /// </summary>
        public vmap QueryBadgeList(string ShopNo, QueryBadgeType Type, DBWhere Where) => QueryOrderList(ShopNo, DBWhere.Merge(Where, new DBWhere("ExchType", sys._i(Type))));
        public vmap GetOrderDetail(string SID) => Rows("Buy_SaleDetail", new DBWhere("SID", SID));
        public vmap GetPayList(string SID) => Rows("Buy_SalePay", new DBWhere("SID", SID));
        public vmap GetGiveList(string SID) => new vmap();
        public smap GetOrderInfo(string SID) => Rows("Buy_SaleMaster", new DBWhere("SID", SID)).GetTop();
        public bool OrderPrint(string ShopNo, string SID) => false;

        public bool VerifRefund(string SID, out string Err)
        {
            // An empty error string means the refund may go ahead.
            Err = GetOrderInfo(SID)["ExchType"] == "1" ? "此单已退款" : "";
            return Err == "";
        }

        public bool OrderRefund(string SID, string Remark)
        {
            DBSql Sql = new DBSql();
            // Refunding sets ExchType to 1, so a later VerifRefund on the same order fails with
            // "此单已退款".
            Sql.AddUp("Buy_SaleMaster", new smap("ExchType", "1"), new DBWhere("SID", SID));
            Exec(Sql);
            return true;
        }
    }

    private class SaleView : OrderHtmlView
    {
        public Action<OrderParam> Custom;
        public bool Refuse;

        protected override void InitParam(OrderParam Param)
        {
            SaleQuery Query = new SaleQuery();
            Param.Title = "现购单据";
            Param.ShopNo = "1001";
            Param.Query = Query;
            Param.Refund = Query;
            // Custom runs after the defaults, so a test can override the title, shop, query
            // objects or any other parameter.
            Custom?.Invoke(Param);
        }

        protected override void CreateOrderList(ListViewData ListView) => ListView.InstColumn(new smap("SID", "单号", "Consume", "金额"));
        protected override void CreateDetailList(ListViewData ListView) => ListView.InstColumn(new smap("ProdNo", "商品", "ItemSum", "金额"));
        /// <summary>
        /// This view-level check is separate from SaleQuery.VerifRefund. Refuse lets a test fail it
        /// for an order that has not been refunded.
        /// </summary>
        protected override bool VerifRefund(string SID) => !Refuse;
    }

    /// <summary>
    /// Both dates are computed once per test class and are reused for inserts and for the calendar
    /// slots clicked below.
    /// </summary>
    private static readonly string Today = sys.GetDay(), Before = sys.GetDay(-3);

    public TouchTests()
    {
        // Cleaning up first removes rows left by an earlier run that stopped before Dispose, so
        // the inserts do not collide.
        Dispose();
        DBSql Sql = new DBSql();
        Sql.AddInsert("Buy_SaleMaster", new smap("SID", "TT1", "ShopNo", "1001", "Consume", "20", "OptTime", Today + " 09:00:00"));
        Sql.AddInsert("Buy_SaleMaster", new smap("SID", "TT2", "ShopNo", "1001", "Consume", "35", "OptTime", Before + " 10:00:00"));
        Sql.AddInsert("Buy_SaleMaster", new smap("SID", "TT3", "ShopNo", "1002", "Consume", "50", "OptTime", Today + " 11:00:00"));
        // TT4 is inserted as already refunded. It is the only order with ExchType 1.
        Sql.AddInsert("Buy_SaleMaster", new smap("SID", "TT4", "ShopNo", "1001", "Consume", "12", "OptTime", Today + " 12:00:00", "ExchType", "1"));
        Sql.AddInsert("Buy_SaleDetail", new smap("SID", "TT1", "PID", "1", "ProdNo", "100001", "ItemCnt", "2", "ItemSum", "20"));
        Sql.AddInsert("Buy_SalePay", new smap("SID", "TT1", "PID", "1", "PayNo", "0", "PayAmt", "20"));
        Exec(Sql);
    }

    public void Dispose()
    {
        DBSql Sql = new DBSql();
        // All three sale tables are cleared for the four test SIDs. The shop config row covers the
        // day-limit test.
        foreach (string Table in new[] { "Buy_SaleMaster", "Buy_SaleDetail", "Buy_SalePay" }) Sql.AddDel(Table, new DBWhere("SID", new vstring("TT1", "TT2", "TT3", "TT4")));
        Sql.AddDel("Syem_ShopConfig", new DBWhere("ShopNo", "1001"));
        Exec(Sql);
        // Closing every form also removes popups and dialogs that later "last form" lookups would
        // otherwise find.
        foreach (Form Item in Application.OpenForms.Cast<Form>().ToArray()) Item.Dispose();
    }

    #region 界面操作
    private static SaleView Open(Action<OrderHtmlView.OrderParam> Custom = null, bool Refuse = false)
    {
        SaleView View = new SaleView() { Custom = Custom, Refuse = Refuse };
        View.Init(null, Connect);
        // Creating the page's control builds the header and footer HTML before any element is
        // clicked.
        View.GetShowView().CreateControl();
        return View;
    }

    private static TouchSimpHandle Handle(SaleView View) => Get<TouchSimpHandle>(View, "m_ViewFrom");

    // 页面的页头 HtmlHead、左页脚 HtmlListFoot、右页脚 HtmlRightFoot
    private static HtmlContentControl Html(SaleView View, string Name) => All<HtmlContentControl>(View.GetShowView()).First(s => s.Name == Name);

    /// <summary>
    /// An element is addressed by its id together with its slot, for example "Day" with a date or
    /// "Button" with "HeadQuery".
    /// </summary>
    private static void Click(HtmlContentControl Html, string Id, string Slot) => Html.ClickElement(Html.FindElement(Id, Slot));

    // 在最后打开的弹窗中点选
    private static void Pick(string Id, string Slot) => Click(Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.OfType<HtmlContentControl>()).Last(), Id, Slot);

    /// <summary>
    /// Only the SIDs starting with "TT" are kept, so other rows in the test database do not change
    /// the result. Row order is kept.
    /// </summary>
    private static string Listed(SaleView View) => Handle(View).GetListView("OrderList").GetData().Tovstring("SID").Where(s => s.StartsWith("TT")).ToStr(",");

    private static void Select(SaleView View, string SID)
    {
        ListViewData List = Handle(View).GetListView("OrderList");
        List.SetRowFocused(List.FindRowData("SID", SID));
    }

    // 模态对话框打开后在其中操作
    private static void OnDialog(Action<Form> Call)
    {
        // Unlike TestUtil.OnModal, this does not look for a modal form. It takes the last open
        // form on the first idle and runs once.
        EventHandler Idle = null;
        Idle = (s, e) =>
        {
            Application.Idle -= Idle;
            Call(Application.OpenForms.Cast<Form>().Last());
        };
        Application.Idle += Idle;
    }
    #endregion

    // 打开即列出今天本店的单；日历改开始日后查询，列出期间的单；选中单据显示明细与付款
    [Fact]
    public void OrderViewListsOrdersOfChosenDates()
    {
        SaleView View = Open();
        // On opening, only today's orders of shop 1001 are listed: TT3 belongs to 1002 and TT2 is
        // three days old.
        Assert.Equal("TT1,TT4", Listed(View));
        HtmlContentControl Head = Html(View, "HtmlHead");
        Click(Head, "DateStart", "OptTime");
        Pick("Day", Before);
        Click(Head, "Button", "HeadQuery");
        // After the start date moves back three days, TT2 falls inside the range.
        Assert.Equal("TT1,TT2,TT4", Listed(View));
        Select(View, "TT1");
        Assert.Equal("TT1", View.GetSelectSID());
        Assert.Equal("100001", Handle(View).GetFieldSource("DetailList").GetTop()["ProdNo"]);
        Assert.Equal("0", Handle(View).GetFieldSource("PayList").GetTop()["PayNo"]);
    }

    // 页头的搜索与下拉：下拉选定即重查，条件为所选日期、搜索字段含搜索词、下拉项相等
    [Fact]
    public void SearchAndComboNarrowTheList()
    {
        SaleView View = Open(s => { s.Search = new vstring("SID"); s.ComboKay = "ExchType"; s.ComboInfo = new smap("0", "销售", "1", "退货"); });
        HtmlContentControl Head = Html(View, "HtmlHead");
        Click(Head, "ComboBox", "ExchType");
        Pick("Item", "1");
        // Choosing combo key "1" filters ExchType = 1 and requeries at once, leaving TT4.
        Assert.Equal("TT4", Listed(View));
        Head.ShowEditor("Search");
        Head.ActiveEditor.Text = "T1";
        Head.PostEditor();
        Click(Head, "ComboBox", "ExchType");
        // The empty key clears the combo filter. The search text "T1" on SID then matches only
        // TT1.
        Pick("Item", "");
        Assert.Equal("TT1", Listed(View));
    }

    // 标记按钮组：点标记列出该标记的单
    [Fact]
    public void BadgeButtonListsOrdersOfThatBadge()
    {
        SaleView View = Open(s => s.Badge.Add((QueryBadgeType)1, "已退"));
        // The badge button's slot joins the button group name and the badge value.
        Click(Html(View, "HtmlHead"), "RaidoItem", "BadgeButton,1");
        Assert.Equal("TT4", Listed(View));
    }

    // 查询天数上限：门店设置优先于全局，开始日早于上限时取上限
    [Fact]
    public void ShopDayLimitClampsStartDate()
    {
        DBSql Sql = new DBSql();
        // A shop limit of 2 days is below the three days back chosen below, so the start date is
        // clamped and TT2 stays out.
        Sql.AddInsert("Syem_ShopConfig", new smap("ShopNo", "1001", "ConfigKay", "ShopQueryDayMax", "ConfigValue", "2"));
        Exec(Sql);
        SaleView View = Open();
        HtmlContentControl Head = Html(View, "HtmlHead");
        Click(Head, "DateStart", "OptTime");
        Pick("Day", Before);
        Click(Head, "Button", "HeadQuery");
        Assert.Equal("TT1,TT4", Listed(View));
    }

    // 退款：确认后开钱箱、退款、重查
    [Fact]
    public void RefundOpensCashBoxAndRefunds()
    {
        string Log = CashDrawer.CashBoxPort.LogFile;
        // The log is deleted first, so its contents below can only come from this refund opening
        // the cash box.
        File.Delete(Log);
        SaleView View = Open();
        Select(View, "TT1");
        Click(Html(View, "HtmlListFoot"), "Button", "Refund");
        Assert.Equal("1", Rows("Buy_SaleMaster", new DBWhere("SID", "TT1")).GetTop()["ExchType"]);
        Assert.EndsWith(" COM1", File.ReadAllText(Log).Trim());
    }

    // 退款验证不过（单据已退，或视图的验证不过）：不开钱箱，不退款
    [Fact]
    public void RefundRefusedNeitherOpensBoxNorRefunds()
    {
        string Log = CashDrawer.CashBoxPort.LogFile;
        File.Delete(Log);
        SaleView View = Open();
        // TT4 is refused by SaleQuery because it is already refunded. The second view is refused
        // by its own check, even for TT1.
        Select(View, "TT4");
        Click(Html(View, "HtmlListFoot"), "Button", "Refund");
        SaleView Refuse = Open(null, true);
        Select(Refuse, "TT1");
        Click(Html(Refuse, "HtmlListFoot"), "Button", "Refund");
        Assert.Equal("0", Rows("Buy_SaleMaster", new DBWhere("SID", "TT1")).GetTop()["ExchType"]);
        // No log file means the cash box was never opened by either refusal.
        Assert.False(File.Exists(Log));
    }

    // 日期范围对话框：点开始、结束再点日历的日，确定后返回所选
    [Fact]
    public void DateSpanPopupReturnsChosenDays()
    {
        Control Owner = new Control();
        DateSpanPopup Popup = new DateSpanPopup(Owner);
        new Form().Show();      // 有可见窗体时对话框才模态弹出
        // The callback picks the start day, switches to the end field, picks today, then presses
        // Confirm in the dialog's first HTML control.
        OnDialog(Form =>
        {
            HtmlContentControl[] Views = All<HtmlContentControl>(Form).ToArray();
            HtmlContentControl Calendar = Views.First(s => s.FindElementById("Day") != null), Span = Views.First(s => s.FindElementById("StartTime") != null);
            Click(Calendar, "Day", Before);
            Span.ClickElement(Span.FindElementById("EndTime"));
            Click(Calendar, "Day", Today);
            Form.Controls.OfType<HtmlContentControl>().First().ClickElement(Form.Controls.OfType<HtmlContentControl>().First().FindElementById("Confirm"));
        });
        // Both dates start as today. The dialog returns true only after Confirm, with the chosen
        // start replacing today.
        Assert.True(Popup.ShowDialog(Today, Today));
        Assert.Equal(Before + "," + Today, Popup.GetStartTime() + "," + Popup.GetEndTime());
    }

    // 单面板页面：按键先交给页面的按键处理
    [Fact]
    public void SimpHtmlPassesKeysToHandler()
    {
        TouchSimpHtml Html = new TouchSimpHtml(this);
        Keys Pressed = Keys.None;
        Html.SetKeyEvent(Key => { Pressed = Key; return true; });
        // 0x100 is the Windows key-down message, carrying Enter.
        Message Msg = Message.Create(IntPtr.Zero, 0x100, (IntPtr)Keys.Enter, IntPtr.Zero);
        // PreProcessMessage reports the key as handled because the page's key handler returned
        // true.
        Assert.True(Html.GetControl().PreProcessMessage(ref Msg));
        Assert.Equal(Keys.Enter, Pressed);
    }
}
