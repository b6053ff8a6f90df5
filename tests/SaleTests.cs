/*
 * Exercises the front-desk sale screen against the test database. Each test builds a SaleBuyView
 * and drives its tiles, detail list, side bar and search box through private handlers reached by
 * reflection. It then checks either the cart lines or the rows written to the sale, payment, card
 * and ticket tables. The constructor opens a shift for shop 1001 and sets the sale depot and seat
 * config. Dispose deletes that shift's sales and the held orders and restores the card, ticket and
 * trace rows, so tests in the TorteRia collection run one after another on a known state. The
 * rules region tests ProdBuyList and BuySaleOrder directly, without the screen.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CalreZa;
using DaltaTorPay;
using DevExpress.XtraEditors;
using DevExpress.Utils.Html;
using DevExpress.XtraGrid;
using ModuBase;
using ModuClientView;
using ModuConfig;
using ModuHandleBase;
using ModuHandleBuy;
using ModuHandleCard;
using ModuHandleMoney;
using ModuHandleCorp;
using ModuHandleDict;
using NorleZo;
using TorteRia;
using Xunit;
using static TestUtil;

// 前台收银（004）：销售购物车的选品、明细、改行、挂单、台位、结账；对话框在测试中不弹出，只建好，抽屉照常显示
[Collection("TorteRia")]
public class SaleTests : IDisposable
{
    public SaleTests()
    {
        // Runs before every test. It ties the session to shop 1001 and user admin, with a role
        // that may edit prices and may discount no lower than 80; the line-edit test depends on
        // that limit.
        Config.ShopNo = "1001";
        Config.UserNo = "admin";
        Config.Role = new RoleConfig(new smap("PriceEditUse", "1", "DiscountUse", "1", "DiscountMin", "80"));
        // Each test gets a fresh shift, and its SID is what Sale() and Dispose use to find this
        // test's orders.
        Config.ShiftSID = new ShiftBuyOpera(Connect).OpenShift("1001", "admin");
        DBSql Sql = new DBSql();
        // Deleting both keys first leaves exactly one row for each key even if an earlier run left
        // some behind. SaleDepNo 100101 becomes the DepNo of sold lines, and SeatNumber supplies
        // the seats A1, A2 and B1.
        Sql.Add("DELETE FROM Syem_ShopConfig WHERE ShopNo = '1001' AND ConfigKay IN ('SaleDepNo', 'SeatNumber')", new smap());
        Sql.AddInsert("Syem_ShopConfig", new vmap() { new smap("ShopNo", "1001", "ConfigKay", "SaleDepNo", "ConfigValue", "100101"), new smap("ShopNo", "1001", "ConfigKay", "SeatNumber", "ConfigValue", "A1,A2,B1") });
        Exec(Sql);
    }

    public void Dispose()
    {
        DBSql Sql = new DBSql();
        // Detail and payment rows are deleted before the master rows because each subquery finds
        // the SIDs through Buy_SaleMaster. The extra derived table lets the same statement also
        // run against Buy_SaleMaster, the table it reads from.
        foreach (string Table in new[] { "Buy_SaleDetail", "Buy_SalePay", "Buy_SaleMaster" }) Sql.Add("DELETE FROM " + Table + " WHERE SID IN (SELECT SID FROM (SELECT SID FROM Buy_SaleMaster WHERE ShiftSID = @ShiftSID) s)", new smap("ShiftSID", Config.ShiftSID));
        Sql.Add("DELETE FROM Buy_StayDetail", new smap());
        Sql.Add("DELETE FROM Buy_StayMaster", new smap());
        // Clears the trace code that the search test maps to 100002. It then puts card 80000001
        // and ticket V0001 back to the balance 200, score 35 and state 1 that the card-payment
        // test starts from.
        Sql.Add(Track("TR0001", ""));
        Sql.AddUp("Card_Info", new smap("Balance", "200", "Score", "35"), new DBWhere("CardNo", "80000001"));
        Sql.AddUp("Ticket_Info", new smap("State", "1"), new DBWhere("TicketNo", "V0001"));
        Exec(Sql);
        // Flyouts and forms opened by a test stay open otherwise. A copy of the list is taken
        // because disposing a form removes it from OpenForms.
        foreach (Form Item in Application.OpenForms.Cast<Form>().ToArray()) Item.Dispose();
    }

    #region 界面操作
    /// <summary>
    /// Builds the sale screen without a host window. CreateControl creates the handles the HTML
    /// views need, and OnShowView then runs the view's show step as opening it would.
    /// </summary>
    private static SaleBuyView Open()
    {
        SaleBuyView View = new SaleBuyView();
        View.Init(null, Connect);
        View.GetShowView().CreateControl();
        View.OnShowView();
        return View;
    }

    private static TouchSimpHtml Page(SaleBuyView View) => Get<TouchSimpHtml>(View, "m_ViewFrom");

    private static ProdBuyList Cart(SaleBuyView View) => Get<ProdBuyList>(View, "m_ProdList");

    /// <summary>
    /// Lists the cart as ProdNo×ItemCnt joined by commas, e.g. 100001×2,100002×1; an empty cart
    /// gives an empty string.
    /// </summary>
    private static string Lines(SaleBuyView View) => string.Join(",", Cart(View).Select(s => s.ProdNo + "×" + s.ItemCnt));

    // 点磁贴、列表中 Kay 列为 Value 的一项
    private static void Tile(SaleBuyView View, string Name, string Kay, string Value)
    {
        HtmlTileData Tile = Page(View).GetHtmlTile(Name);
        Tile.SetSelected(Kay, Value);
        // The selection is set first because the private click handler acts on the tile's current
        // selection. Sender and event args are passed as null.
        Call(Tile, "OnGridItemCellClick", null, null);
    }

    // 选类别后点商品
    private static void Pick(SaleBuyView View, string CateNo, params string[] ProdNo)
    {
        Tile(View, "CateList", "CateNo", CateNo);
        foreach (string Item in ProdNo) Tile(View, "ProdList", "ProdNo", Item);
    }

    private static HtmlContentControl Html(SaleBuyView View, string Name) => Get<HtmlContentControl>(Page(View).GetHtmlView(Name), "m_HtmlView");

    /// <summary>
    /// Without a slot the element is found by id alone. With one, it is the element with that id
    /// and slot, such as one of several QuickDiscount buttons.
    /// </summary>
    private static void Click(HtmlContentControl Html, string Id, string Slot = null) => Html.ClickElement(Slot == null ? Html.FindElementById(Id) : Html.FindElement(Id, Slot));

    // 选中明细第 Row 行后按侧栏按钮
    private static void Sider(SaleBuyView View, int Row, string Id)
    {
        HtmlListData List = Page(View).GetHtmlList("DetailList");
        List.SetSelected(Row);
        Call(List, "OnGridItemCellClick", null, null);
        Click(Html(View, "SiderView"), Id);
    }

    // 最后打开的抽屉、弹窗中的 Html 控件与表格
    private static Form Last() => Application.OpenForms.Cast<Form>().Last();

    /// <summary>
    /// Searches visible forms newest first, so a flyout opened last wins over the sale page when
    /// both contain the id.
    /// </summary>
    private static HtmlContentControl LastHtml(string Id) => Application.OpenForms.Cast<Form>().Reverse().Where(s => s.Visible).SelectMany(s => All<HtmlContentControl>(s)).First(s => s.FindElementById(Id) != null);

    // 在编辑框输入并回车
    private static void Enter(Control Root, string Name, string Text)
    {
        Control Edit = Root.Controls.Find(Name, true).First();
        Edit.Text = Text;
        // Text is set before the private key handler runs because the handler reads the box's text
        // on Return.
        Call(Edit, "OnKeyDown", new KeyEventArgs(Keys.Return));
    }

    // 执行 Call 期间的提示（测试中写到标准错误）
    private static string Said(Action Call)
    {
        TextWriter Err = Console.Error;
        StringWriter Text = new StringWriter();
        Console.SetError(Text);
        // Standard error is restored in finally, so a failing action does not leave later output
        // going into this buffer.
        try { Call(); } finally { Console.SetError(Err); }
        return Text.ToString().Trim();
    }

    // 对话框（测试中只建好）的界面、其窗体上的按钮
    private static Control Box(BaseHtmlView View) => ((IFormShow)View).GetShowView();

    /// <summary>
    /// The dialog's own view is checked before its child controls.
    /// </summary>
    private static HtmlContentControl BoxHtml(BaseHtmlView View, string Id) => new[] { Box(View) }.Concat(All<Control>(Box(View))).OfType<HtmlContentControl>().First(s => s.FindElementById(Id) != null);

    /// <summary>
    /// A dialog's form is reached through the view's private html control. FormClick clicks inside
    /// the first HTML control placed directly on that form.
    /// </summary>
    private static Form Dialog(BaseHtmlView View) => Get<Form>(Get<object>(View, "m_HtmlControl"), "m_Form");

    private static void FormClick(BaseHtmlView View, string Id)
    {
        HtmlContentControl Frame = Dialog(View).Controls.OfType<HtmlContentControl>().First();
        Frame.ClickElement(Frame.FindElementById(Id));
    }

    private static object Detail(SaleBuyView View) => Get<object>(View, "m_DetailWidget");

    // 抽屉开着时提示为小窗：最后一个窗体上的文字
    private static string Toasted() => Last().Controls.OfType<Label>().Single().Text;

    // 按收银后的收银窗（由购物车的结账处理建起），CardNo 为结账的会员
    private static PaySaleView PayView(SaleBuyView View, string CardNo = null)
    {
        // The click runs the cart's checkout, which leaves an order handle in the pay widget. That
        // handle's private OnSaleConfirm is bound as the confirm callback, so confirming the
        // PaySaleView built here goes through the handle's save step.
        Click(Html(View, "PayView"), "BuyPay");
        object Handle = Get<object>(Get<object>(View, "m_PayWidget"), "m_OrderHandle");
        var Confirm = (PaySaleView.DelegateConfirmCall)Delegate.CreateDelegate(typeof(PaySaleView.DelegateConfirmCall), Handle, Handle.GetType().GetMethod("OnSaleConfirm", BindingFlags.Instance | BindingFlags.NonPublic));
        PaySaleView Pay = new PaySaleView(Confirm, Cart(View));
        // A member is attached only when CardNo is given, and the card is read from the database
        // at that moment.
        if (CardNo != null) Pay.SetBuyUser(new BuyUserMeta() { UserType = BuyUserType.Member, CardInfo = new CardOpera(Connect).GetCardInfo(CardNo) });
        Pay.ShowDialog(View);
        return Pay;
    }

    // 结账：在收银窗选优惠方案 PrefNo 后付现金 Cash
    private static void PayCash(SaleBuyView View, string Cash, string PrefNo = null)
    {
        PaySaleView Pay = PayView(View);
        // The discount plan is applied before any payment is entered.
        if (PrefNo != null) Call(Get<object>(Pay, "m_DiscWidget"), "OnDiscItemClick", new smap("PrefNo", PrefNo));
        // The first Enter records the cash amount. The second, on an empty box, confirms and
        // saves; the code-pay test relies on the same empty Enter to get its save-failure message.
        Enter(Pay.GetShowView(), "PayEnter", Cash);
        Enter(Pay.GetShowView(), "PayEnter", "");
    }

    private static DBSql Track(string TrackSID, string ProdNo)
    {
        DBSql Sql = new DBSql();
        // Existing rows for the trace code are removed first. An empty ProdNo only clears them,
        // which is how Dispose uses it.
        Sql.AddDel("Track_ProdInfo", new DBWhere("TrackSID", TrackSID));
        if (ProdNo != "") Sql.AddInsert("Track_ProdInfo", new smap("TrackSID", TrackSID, "ProdNo", ProdNo));
        return Sql;
    }

    /// <summary>
    /// Leaves the shop with no sale depot for the depot test; the constructor inserts it again for
    /// the next test.
    /// </summary>
    private static DBSql DeleteDepNo()
    {
        DBSql Sql = new DBSql();
        Sql.Add("DELETE FROM Syem_ShopConfig WHERE ShopNo = '1001' AND ConfigKay = 'SaleDepNo'", new smap());
        return Sql;
    }

    /// <summary>
    /// Single fails the test when the shift has no sale or more than one.
    /// </summary>
    private static smap Sale() => Rows("Buy_SaleMaster", new DBWhere("ShiftSID", Config.ShiftSID)).Single();
    #endregion

    // 选两样商品（顾客屏同时列出），现金结账：存下一张销售单，含两行商品（默认销售仓）、一笔现金，记在当班班次；两样随即列入常用
    [Fact]
    public void CashPaySavesSaleWithLinesAndShift()
    {
        SaleBuyView View = Open();
        // The customer display is opened on the same connection. Its m_Cart label ends with the
        // last line and the total.
        FormScreen Screen = new FormScreen(Connect);
        Pick(View, "01", "100001", "100001", "100002");
        Assert.Equal("100001×2,100002×1", Lines(View));
        Assert.EndsWith("牛角包  ×1  8.5\n合计 32.5", Get<Label>(Screen, "m_Cart").Text);
        PayCash(View, "50");
        smap Master = Sale();
        Assert.Equal("32.50|0", Master["Consume"] + "|" + Master["ExchType"]);
        // Rows ordered by PID come back in pick order: 2 × 12.00 = 24.00 and 1 × 8.50, both in
        // depot 100101 from SaleDepNo. 24.00 + 8.50 = 32.50, which is the master's Consume.
        Assert.Equal("100001:2.000:24.00:100101,100002:1.000:8.50:100101", string.Join(",", Rows("Buy_SaleDetail", new DBWhere("SID", Master["SID"]), "PID").Select(s => s["ProdNo"] + ":" + s["ItemCnt"] + ":" + s["ItemSum"] + ":" + s["DepNo"])));
        // There is one payment row, PayNo 0, for the amount due rather than the 50 handed over.
        Assert.Equal("0:32.50", string.Join(",", Rows("Buy_SalePay", new DBWhere("SID", Master["SID"])).Select(s => s["PayNo"] + ":" + s["PayAmt"])));
        // #HotProd is a pseudo category; after the sale it lists the two products just sold.
        Tile(View, "CateList", "CateNo", "#HotProd");
        Assert.Equal("100001,100002", Page(View).GetHtmlTile("ProdList").GetData().Tovstring("ProdNo").ToStr(","));
    }

    // 全场九折的现金结账：单据按优惠后的应付 29.25 存下
    [Fact]
    public void DiscountPlanSaleSavesSumAfterDiscount()
    {
        SaleBuyView View = Open();
        Pick(View, "01", "100001", "100001", "100002");
        PayCash(View, "30", "P01");
        // P01 takes 10% off 32.50, and 32.50 × 0.9 = 29.25. That amount is stored both as Consume
        // and as the single cash payment, and the 30 handed over covers it.
        Assert.Equal("29.25|0:29.25", Sale()["Consume"] + "|" + string.Join(",", Rows("Buy_SalePay", new DBWhere("SID", Sale()["SID"])).Select(s => s["PayNo"] + ":" + s["PayAmt"])));
    }

    // 会员卡与其电子券结账：存单时卡扣余额、加积分，券记为已使用；余额已不够的卡付不存；整单退货后余额与券复原
    [Fact]
    public void CardPayChargesCardUsesTicketAndAddsScore()
    {
        SaleBuyView View = Open();
        // Four 100001 at 12 and one 100002 at 8.5 make 56.50.
        Pick(View, "01", "100001", "100001", "100001", "100001", "100002");
        PaySaleView Pay = PayView(View, "80000001");
        BuyPayMoney Money = Get<BuyPayMoney>(Pay, "m_PayData");
        Assert.True(Money.Ticket.AddTicket("V0001", out string Err, "80000001"), Err);
        Money.Card.SetCardAmt("80000001", 50.85);
        Enter(Pay.GetShowView(), "PayEnter", "");
        smap Card = Rows("Card_Info", new DBWhere("CardNo", "80000001")).Single();
        // The balance of 200 set by Dispose, less the 50.85 charged, is 149.15. The score rises
        // from 35 to 85, and state 2 marks V0001 as used.
        Assert.Equal("149.15|85.00|2", Card["Balance"] + "|" + Card["Score"] + "|" + Rows("Ticket_Info", new DBWhere("TicketNo", "V0001")).Single()["State"]);
        Money.Card.SetCardAmt("80000001", 150);
        // The same card now asks for 150 while only 149.15 is left, so a second save fails and the
        // balance stays unchanged.
        Assert.False(new BuySaleOrder(Connect).SaveOrderSynch("1001", new SaleInfoMeta() { ProdList = Get<ProdBuyList>(Pay, "m_ProdList"), PayList = Money.Card.GetPayList() }));
        Assert.Equal("149.15", Rows("Card_Info", new DBWhere("CardNo", "80000001")).Single()["Balance"]);
        CalreZa.Order.SaleRefundView Refund = new CalreZa.Order.SaleRefundView(Sale()["SID"]);   // 整单退货：卡付回到卡上，券可再用
        Refund.ShowDialog(View);
        Click(BoxHtml(Refund, "Confirm"), "Confirm");
        Call(Refund, "OnConfirm", "Confirm", null);
        // The refund puts the 50.85 back, returning the balance to 200.00, and sets the ticket
        // back to state 1.
        Assert.Equal("200.00|1", Rows("Card_Info", new DBWhere("CardNo", "80000001")).Single()["Balance"] + "|" + Rows("Ticket_Info", new DBWhere("TicketNo", "V0001")).Single()["State"]);
    }

    // 微信支付结账：存单前的扫码窗（测试中不弹出）没有付成，单据不存
    [Fact]
    public void CodePaySaleIsRefusedUnpaid()
    {
        SaleBuyView View = Open();
        Pick(View, "01", "100002");
        PaySaleView Pay = PayView(View);
        // PayNo 9902 selects the code payment. The scan window it needs before saving never opens
        // in a test, so the payment stays unpaid.
        Call(Get<object>(Pay, "m_PayTypeWidget"), "OnPayTypeClick", new smap("PayNo", "9902", "PayName", "微信支付"));
        Enter(Pay.GetShowView(), "PayEnter", "8.5");
        Assert.Equal("保存订单失败！", Said(() => Enter(Pay.GetShowView(), "PayEnter", "")));
        Assert.Empty(Rows("Buy_SaleMaster", new DBWhere("ShiftSID", Config.ShiftSID)));
    }

    // 侧栏：选中行后加一、减一、删除、清空
    [Fact]
    public void SiderButtonsChangeSelectedLine()
    {
        SaleBuyView View = Open();
        Pick(View, "01", "100001", "100002");
        // Row 0 is 100001, going from 1 to 2. Row 1 is 100002, which drops to 0 and leaves the
        // cart.
        Sider(View, 0, "Add");
        Sider(View, 1, "Sub");
        Assert.Equal("100001×2", Lines(View));
        Pick(View, "01", "100003");
        // After 100003 joins, Delete on row 0 removes the 100001 line. Clear then empties the
        // whole cart.
        Sider(View, 0, "Delete");
        Assert.Equal("100003×1", Lines(View));
        Sider(View, 0, "Clear");
        Assert.Equal("", Lines(View));
    }

    // 商品按页列出，可翻页；排序选价格时按价格列出
    [Fact]
    public void ProdPagesAndSortsByPrice()
    {
        SaleBuyView View = Open();
        // The view is hosted in a shown 700×420 form so the product tile lays out. At this size
        // category 01 shows two products on its first page.
        Form Host = new Form() { Width = 700, Height = 420 };
        View.GetShowView().Dock = DockStyle.Fill;
        Host.Controls.Add(View.GetShowView());
        Host.Show();
        Tile(View, "CateList", "CateNo", "01");
        HtmlTileData Prod = Page(View).GetHtmlTile("ProdList");
        Assert.Equal("100001,100002", Prod.GetData().Tovstring("ProdNo").ToStr(","));
        Click(Html(View, "ProdPage"), "Next");
        Assert.Equal("100003", Prod.GetData().Tovstring("ProdNo").ToStr(","));
        // On the last page the Next button is not rendered.
        Assert.Null(Html(View, "ProdPage").FindElementById("Next"));
        Click(Html(View, "ProdPage"), "Sort");
        // Slot 2 in the sort flyout is the price order, putting 100002 (8.5) before 100001 (12).
        Click(LastHtml("Item"), "Item", "2");
        Assert.Equal("100002,100001", Prod.GetData().Tovstring("ProdNo").ToStr(","));
    }

    // 称重商品：按秤上的重量（扣去托盘）成行
    [Fact]
    public void WeighedProductTakesScaleWeight()
    {
        // The scale is read from Scale.txt beside the test binaries. The finally removes the file
        // so other tests see no scale.
        File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Scale.txt"), "0.530");
        try
        {
            SaleBuyView View = Open();
            Pick(View, "02", "100005");
            // 0.530 on the scale becomes 0.48, so 0.05 is taken off for the tray, and 0.48 × 128 =
            // 61.44.
            Assert.Equal("0.48|61.44", Cart(View)[0].ItemCnt + "|" + Cart(View)[0].ItemSum);
        }
        finally
        {
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Scale.txt"));
        }
    }

    // 套餐磁贴列出套餐；点固定成员的套餐，购物车加一行套餐（成员在行上）
    [Fact]
    public void PackTileAddsPackLineWithMembers()
    {
        SaleBuyView View = Open();
        // #Pack lists packs in the product tile instead of products.
        Tile(View, "CateList", "CateNo", "#Pack");
        Assert.Equal("P001,P002", Page(View).GetHtmlTile("ProdList").GetData().Tovstring("ProdNo").ToStr(","));
        Tile(View, "ProdList", "ProdNo", "P001");
        ProdBuyMeta Line = Cart(View).Single();
        Assert.Equal("Pack|20|100002,100003", Line.BuyType + "|" + Line.ItemSum + "|" + Line.PackProd.Tovstring(s => s.ProdNo).ToStr(","));
    }

    // 搜索框：回车按编号、拼音首字母、秤码（前缀 2、编号、克数，称重商品不再称）、追溯码加入；空框回车即结账
    [Fact]
    public void SearchEnterAddsByCodeScaleAndTrack()
    {
        // Maps trace code TR0001 to 100002 before the view opens.
        Exec(Track("TR0001", "100002"));
        SaleBuyView View = Open();
        Enter(View.GetShowView(), "Search", "100003");
        // 9999 matches nothing and adds no line, as the expected list shows.
        Enter(View.GetShowView(), "Search", "9999");
        // TLMS matches by the initials of a name and adds 100004.
        Enter(View.GetShowView(), "Search", "TLMS");
        // Prefix 2, product 100005, then 00500 grams gives a line of 0.5 without reading the
        // scale.
        Enter(View.GetShowView(), "Search", "2100005005007");
        Enter(View.GetShowView(), "Search", "TR0001");
        Assert.Equal("100003×1,100004×1,100005×0.5,100002×1", Lines(View));
        // The search box is cleared after each Enter.
        Assert.Equal("", Html(View, "ManageView").GetFieldValue("Search") ?? "");
        // With the shift cleared, the empty-Enter checkout is refused with the shift-handover
        // message.
        Config.ShiftSID = "";
        Assert.Equal("当前班次已交接,请重新登录！", Said(() => Enter(View.GetShowView(), "Search", "")));
    }

    // 改行：折扣低于角色的最低折扣不能确定；8 折确定后行金额按折扣；无改价权时改价按钮不出现
    [Fact]
    public void LineEditKeepsDiscountLimitAndPriceRight()
    {
        SaleBuyView View = Open();
        Pick(View, "01", "100001", "100001");
        Sider(View, 0, "Edit");
        HtmlContentControl Edit = LastHtml("QuickDiscount");
        Assert.NotNull(Edit.FindElementById("EditPrice"));
        // 70 is below the role's DiscountMin of 80, so Confirm is refused and a toast is shown.
        Click(Edit, "QuickDiscount", "70");
        Click(Edit, "Confirm");
        Assert.Equal("超过最低折扣限制", Toasted());
        Click(Edit, "QuickDiscount", "80");
        Click(Edit, "Confirm");
        // 80% of 2 × 12 = 24 gives 19.2.
        Assert.Equal("80|19.2", Cart(View)[0].Discount + "|" + Cart(View)[0].ItemSum);
        // A role without PriceEditUse hides the price button.
        Config.Role = new RoleConfig(new smap("DiscountUse", "1"));
        Sider(View, 0, "Edit");
        Assert.Null(LastHtml("EditCnt").FindElementById("EditPrice"));
    }

    // 挂单后购物车清空；取单选回该单，各行连同口味、套餐成员原样回到购物车，挂单删去
    [Fact]
    public void StayPushAndPopBringsCartBack()
    {
        SaleBuyView View = Open();
        Pick(View, "01", "100001", "100001");
        // The latte is added through the detail widget with the taste 加奶油 at +2, without going
        // through the taste dialog.
        ProdMeta Latte = new ProdSearchOpera(Connect, "1001", "Price").FindProdInfo("100006");
        ((IProdDetailData)Detail(View)).AddProdItem(Latte, new ProdTastItemList(new vmap() { new smap("TastNo", "T2", "PID", "3", "Item", "加奶油", "Price", "2") }), 1);
        Tile(View, "CateList", "CateNo", "#Pack");
        Tile(View, "ProdList", "ProdNo", "P001");
        string Before = Lines(View);
        Click(Html(View, "SiderView"), "StayPush");
        Assert.Equal("", Lines(View));
        Click(Html(View, "SiderView"), "StayPop");
        // The held-order list is the only grid on the last form, and clicking its first row brings
        // that order back.
        ClickRow(All<GridControl>(Last()).Single(), 0);
        Assert.Equal(Before, Lines(View));
        Assert.Equal("加奶油|20|100002,100003", Cart(View)[1].Tast + "|" + Cart(View)[1].ItemSum + "|" + Cart(View)[2].PackProd.Tovstring(s => s.ProdNo).ToStr(","));
        // Taking the order back deletes it from the held-order table.
        Assert.Empty(Rows("Buy_StayMaster", null));
    }

    // 打包、选台位与人数后结账：销售单带台位、人数与就餐方式
    [Fact]
    public void SeatAndMealGoWithSale()
    {
        SaleBuyView View = Open();
        Pick(View, "01", "100003");
        // MealType switches the order to takeaway, which is stored as MealType 1.
        Click(Html(View, "SeatView"), "MealType");
        // The seat dialog is built from the screen's seat info.
        SeatSelectView Seat = new SeatSelectView(((CalreZa.Sale.ISaleBuyData)View).GetSeatInfo());
        Seat.ShowDialog(View);
        // Meal slot 4 sets four guests and Seat A2 the seat; they reach the sale as MealNum and
        // SeatNo.
        Click((HtmlContentControl)Box(Seat), "Meal", "4");
        Click((HtmlContentControl)Box(Seat), "Seat", "A2");
        FormClick(Seat, "Confirm");
        PayCash(View, "15");
        smap Master = Sale();
        Assert.Equal("A2|4|1", Master["SeatNo"] + "|" + Master["MealNum"] + "|" + Master["MealType"]);
    }

    // 口味：必选的组未选不能确定；选定后合计含加价，结果为所选口味
    [Fact]
    public void TastMustGroupAndPrice()
    {
        TastSelectView Tast = new TastSelectView(new ProdSearchOpera(Connect, "1001", "Price").FindProdInfo("100006"));
        Tast.ShowDialog(Open());
        GridControl Grid = All<GridControl>(Box(Tast)).Single();
        // Picks item 3 in row 1 while the required group in row 0 is still empty, so Confirm
        // reports the missing temperature.
        ClickRow(Grid, 1, "TastItem", "3");
        Assert.Equal("商品 拿铁咖啡 必须选择一个温度!", Said(() => Click(BoxHtml(Tast, "Confirm"), "Confirm")));
        ClickRow(Grid, 0, "TastItem", "2");
        // TastPrice shows the running total including the add-on price.
        Assert.Equal("20", BaseExtend.ToStr(BoxHtml(Tast, "Confirm").GetFieldValue("TastPrice")));
        Call(Tast, "OnConfirm", "Confirm", null);   //确定即关窗（测试中未弹出的窗体随即释放），故直接调确定的处理
        Assert.Equal("冰,加奶油", Tast.GetProdTast().GetTastName());
    }

    // 自选套餐：组内件数须等于该组数量
    [Fact]
    public void PackSelectNeedsFullGroup()
    {
        PackSelectView Pack = new PackSelectView(new ProdPackOpera(Connect).FindPackInfo("P002"));
        Pack.ShowDialog(Open());
        GridControl Grid = All<GridControl>(Box(Pack)).Single();
        // One pick in group 0 is not enough to confirm. After the second pick Confirm succeeds and
        // lists each chosen item once.
        ClickRow(Grid, 0, "Add", "100001");
        Assert.NotEmpty(Said(() => FormClick(Pack, "Confirm")));
        ClickRow(Grid, 0, "Add", "100002");
        FormClick(Pack, "Confirm");
        Assert.Equal("100001×1,100002×1", string.Join(",", Pack.GetPackProd().Select(s => s.ProdNo + "×" + s.Qty)));
    }

    // 商品查询抽屉：输入名称列出商品，点选即加入购物车
    [Fact]
    public void FilterFlyoutAddsChosenProduct()
    {
        SaleBuyView View = Open();
        new Form() { Name = "FormMain", Width = 1280 }.Show();
        Click(Html(View, "ManageView"), "SearchLook");
        // Typing a name into the flyout's Text box lists matching products, and 100002 is then
        // clicked.
        Last().Controls.Find("Text", true).First().Text = "牛角";
        Click(LastHtml("ProdItem"), "ProdItem", "100002");
        Assert.Equal("100002×1", Lines(View));
    }

    // 订单标记：单选的标记只留最后点的一个
    [Fact]
    public void TagSingleKeepsLastChoice()
    {
        PreTagView Tag = new PreTagView("生日");
        Tag.ShowDialog(Open());
        GridControl Grid = All<GridControl>(Box(Tag)).Single();
        // The tag group is single choice: clicking item 2 replaces any earlier pick, and its value
        // becomes the result.
        ClickRow(Grid, 0, "Item", "2");
        FormClick(Tag, "Confirm");
        Assert.Equal("节日", Tag.GetTagValue());
    }

    // 会员：登录的卡显示姓名与余额并交给收银窗；退出会员即清除
    [Fact]
    public void MemberShowsAndCloses()
    {
        SaleBuyView View = Open();
        // Sets member 80000002 directly on the head handle, skipping the card login.
        Get<CalreZa.Sale.SaleHeadHandle>(Get<object>(View, "m_HeadWidget"), "m_HeadHandle").SetUserInfo(new ModuHandleCard.CardOpera(Connect).GetCardInfo("80000002"));
        HtmlContentControl Manage = Html(View, "ManageView");
        // RefreshData re-renders ManageView so the new member fields can be read.
        Page(View).GetHtmlView("ManageView").RefreshData();
        Assert.Equal("80000002|张三|50", Manage.FindElementById("UserInfo").Slot + "|" + Manage.GetFieldValue("UserName") + "|" + Manage.GetFieldValue("UserBalance"));
        Assert.Equal(BuyUserType.Member, ((CalreZa.Sale.ISaleBuyData)View).GetUserInfo().UserType);
        Click(Manage, "UserClose");
        // UserClose clears the member, and the login button returns.
        Assert.Null(((CalreZa.Sale.ISaleBuyData)View).GetUserInfo());
        Assert.NotNull(Manage.FindElementById("UserLogin"));
    }

    // 页头：菜单、快捷菜单、会员信息交给主窗体的弹出菜单；单据切到现购单据页
    [Fact]
    public void HeadButtonsReachMenusAndOrderPage()
    {
        ManageView Manage = new ManageView();
        Manage.Init(new Form(), Connect);
        vstring Menu = new vstring();
        // Each popup request is recorded as its key, plus :CardNo when a parameter map is passed.
        // MenuHome sends an empty key, which is why the expected list starts with a comma.
        Manage.SetPopupMenu((Kay, Param) => Menu.Add(Kay + (Param == null ? "" : ":" + Param["CardNo"])));
        Manage.SetMainPage(new SaleBuyView());
        SaleBuyView View = (SaleBuyView)Manage.GetActivityView();
        View.OnShowView();
        Get<CalreZa.Sale.SaleHeadHandle>(Get<object>(View, "m_HeadWidget"), "m_HeadHandle").SetUserInfo(new ModuHandleCard.CardOpera(Connect).GetCardInfo("80000002"));
        Page(View).GetHtmlView("ManageView").RefreshData();
        Click(Html(View, "SeatView"), "MenuHome");
        Click(Html(View, "ManageView"), "Quick");
        Click(Html(View, "ManageView"), "UserInfo");
        Assert.Equal(",Quick,UserInfo:80000002", Menu.ToStr(","));
        Click(Html(View, "SeatView"), "Order");
        // Order switches the manager's active page to the sale order view.
        Assert.IsType<CalreZa.Order.SaleOrderView>(Manage.GetActivityView());
    }

    #region 规则
    // 同一商品并入原行，带口味、改过折扣的另起一行；行金额含口味加价并按折扣；整单按取整方式
    [Fact]
    public void CartLinesMergeAndAmountsRound()
    {
        ProdMeta Bread = new ProdSearchOpera(Connect, "1001", "Price").FindProdInfo("100002");
        ProdBuyList Cart = new ProdBuyList();
        Cart.Add("100101", Bread, 1);
        Assert.Equal(0, Cart.Add("100101", Bread, 2));
        Cart[0].Discount = 90;
        Cart[0].SetItemCnt(3);
        Assert.Equal(1, Cart.Add("100101", Bread, 1));
        // A taste makes its own line: 8.5 + 2 = 10.5.
        Assert.Equal(2, Cart.Add("100101", Bread, new ProdTastItemList(new vmap() { new smap("Item", "加奶油", "Price", "2") })));
        // 3 × 8.5 × 0.9 = 22.95.
        Assert.Equal("22.95|8.5|10.5", Cart[0].ItemSum + "|" + Cart[1].ItemSum + "|" + Cart[2].ItemSum);
        // 22.95 + 8.5 + 10.5 = 41.95; Jiao rounds this to 42 and Floor drops it to 41.9.
        Assert.Equal("41.95|42|41.9", Cart.GetSumAmt(SaleRoundTyep.None) + "|" + Cart.GetSumAmt(SaleRoundTyep.Jiao) + "|" + Cart.GetSumAmt(SaleRoundTyep.Floor));
        Cart[1].AddItemCnt(-1);
        Cart.DellZero();
        Assert.Equal(2, Cart.size());
    }

    // 门店没设销售仓时不开收银窗；保存时缺仓库、付款不足的单不存
    [Fact]
    public void PayRefusesWithoutDepotOrFullPay()
    {
        Exec(DeleteDepNo());
        SaleBuyView View = Open();
        Pick(View, "01", "100001");
        // Checkout stops on the missing depot before the pay window opens.
        Assert.Equal("未设置默认仓库！", Said(() => Click(Html(View, "PayView"), "BuyPay")));
        BuySaleOrder Order = new BuySaleOrder(Connect);
        SaleInfoMeta Info = new SaleInfoMeta() { ProdList = Cart(View), PayList = new ModuHandlePay.PayList() };
        Info.PayList.AddOtherPay("0", "现金", 10, "", null);
        // 10 cash against the 12 due fails on the depot first. Once the line has a DepNo, the
        // shortfall is reported instead.
        Assert.False(Order.VerifOrder("1001", Info, out string Err));
        Assert.Equal("未设置默认仓库！", Err);
        Cart(View)[0].DepNo = "100101";
        Assert.False(Order.VerifOrder("1001", Info, out Err));
        Assert.Equal("付款金额不足！", Err);
    }
    #endregion
}
