/*
 * Drives the front-desk flows through the real views against the shared database: pre-orders with
 * deposit, pick-up, cancel and refund; cash sales with refunds; scanned codes; platform vouchers;
 * takeaway orders; and delivery pre-orders. xUnit builds a new instance for each test, so the
 * constructor runs before every test and Dispose after it. The constructor fixes the static Config
 * to shop 1001, opens a shift and sets the shop's sale department. Dispose deletes everything
 * keyed to that shift plus the fixed rows some tests insert, and resets the member card. Tests in
 * the same Collection run one at a time, which this sharing of Config and tables needs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CalreZa;
using CalreZa.Order;
using DaltaTorPay;
using DevExpress.Utils.Html;
using DevExpress.XtraEditors;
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
using ModuHandlePay;
using StandIn;
using NorleZo;
using TorteRia;
using Xunit;
using static TestUtil;

// 前台预订、销售单与退货、扫码、外卖（004）：对话框在测试中不弹出，只建好；对话框里再开的窗由测试照原样建起
[Collection("TorteRia")]
public class PreOrderTests : IDisposable
{
    public PreOrderTests()
    {
        // Config is static and read by every opera and view the tests build, so it must be set
        // before any of them is created.
        Config.ShopNo = "1001";
        Config.UserNo = "admin";
        Config.Role = new RoleConfig(new smap("DiscountUse", "1"));
        // The shift SID returned here is the key Dispose uses to find and delete the pre-orders
        // and sales each test made.
        Config.ShiftSID = new ShiftBuyOpera(Connect).OpenShift("1001", "admin");
        DBSql Sql = new DBSql();
        // Deleting before inserting keeps exactly one SaleDepNo row even if an earlier run stopped
        // before cleaning up; 100101 is the department the carts add products under.
        Sql.Add("DELETE FROM Syem_ShopConfig WHERE ShopNo = '1001' AND ConfigKay = 'SaleDepNo'", new smap());
        Sql.AddInsert("Syem_ShopConfig", new smap("ShopNo", "1001", "ConfigKay", "SaleDepNo", "ConfigValue", "100101"));
        Exec(Sql);
    }

    public void Dispose()
    {
        // Every test's leftovers are removed whichever test ran, so each statement has to be
        // harmless when its rows are absent.
        DBSql Sql = new DBSql();
        Sql.Add("DELETE FROM Syem_ConfigInfo WHERE ConfigKay = 'DeliveryStateVerif'", new smap());
        Sql.Add("UPDATE Syem_ConfigInfo SET ConfigValue = '0' WHERE ConfigKay = 'DeliveryFeePay'", new smap());
        Sql.Add("DELETE FROM Delivery_OrderInfo WHERE SID = 'DL1'", new smap());
        Sql.Add("DELETE FROM Buy_ExtendOrder WHERE Code = 'EX000000001'", new smap());
        Sql.Add("DELETE FROM Take_OrderDetail WHERE SID LIKE 'TK%'", new smap());
        Sql.Add("DELETE FROM Take_OrderMaster WHERE SID LIKE 'TK%'", new smap());
        // The card goes back to balance 200 and score 35, the start that the balance checks count
        // from, for example 200 - 22.50 = 177.50.
        Sql.AddUp("Card_Info", new smap("Balance", "200", "Score", "35"), new DBWhere("CardNo", "80000001"));
        // Buy_Pre gets Detail, Pay, UserLog, Master and Buy_Sale gets Detail, Pay, Master; Master
        // comes last because every earlier delete finds its SIDs through it.
        foreach (string Head in new[] { "Buy_Pre", "Buy_Sale" })
        {
            // The inner select is wrapped in the derived table s, so the final Master delete does
            // not select straight from the table it is deleting from.
            foreach (string Table in new[] { "Detail", "Pay", "UserLog", "Master" }) if (Head == "Buy_Pre" || Table != "UserLog") Sql.Add("DELETE FROM " + Head + Table + " WHERE SID IN (SELECT SID FROM (SELECT SID FROM " + Head + "Master WHERE ShiftSID = @ShiftSID) s)", new smap("ShiftSID", Config.ShiftSID));
        }
        Exec(Sql);
        // OpenForms is copied with ToArray first because disposing a form removes it from the
        // collection being walked.
        foreach (Form Item in Application.OpenForms.Cast<Form>().ToArray()) Item.Dispose();
    }

    #region 界面操作
    /// <summary>
    /// Prepares a view as if it were shown without putting it on screen. CreateControl makes the
    /// controls before OnShowView loads the page's data.
    /// </summary>
    private static T Open<T>() where T : ModuClientView.BaseView, new()
    {
        T View = new T();
        View.Init(null, Connect);
        View.GetShowView().CreateControl();
        View.OnShowView();
        return View;
    }

    /// <summary>
    /// Every view used here is also an IFormShow; the cast throws if one is not.
    /// </summary>
    private static Control Root(object View) => ((IFormShow)View).GetShowView();

    /// <summary>
    /// A null slot looks the element up by id alone; otherwise id and slot together pick one of
    /// several elements sharing an id.
    /// </summary>
    private static DxHtmlElement Find(HtmlContentControl Html, string Id, string Slot) => Slot == null ? Html.FindElementById(Id) : Html.FindElement(Id, Slot);

    // 界面中 id（与 slot）的元素所在的 Html 控件；页脚的按钮为 id Button、slot 按钮键
    private static HtmlContentControl Html(object View, string Id, string Slot = null) => new[] { Root(View) }.Concat(All<Control>(Root(View))).OfType<HtmlContentControl>().First(s => Find(s, Id, Slot) != null);

    /// <summary>
    /// Html runs twice, and each time it searches the root and all child controls, so the element
    /// is clicked on the same control it was found in.
    /// </summary>
    private static void Click(object View, string Id, string Slot = null) => Html(View, Id, Slot).ClickElement(Find(Html(View, Id, Slot), Id, Slot));

    // 对话框窗体上的按钮（确定）
    private static void FormClick(BaseHtmlView View, string Id)
    {
        // Footer buttons of a dialog sit on its form rather than inside the view's root, so they
        // are reached through m_HtmlControl and its m_Form, taking the form's first Html control.
        HtmlContentControl Frame = Get<Form>(Get<object>(View, "m_HtmlControl"), "m_Form").Controls.OfType<HtmlContentControl>().First();
        Frame.ClickElement(Frame.FindElementById(Id));
    }

    private static void Enter(object View, string Name, string Text)
    {
        // Controls.Find with true searches every child, and the first match is used. Setting Text
        // and then raising a Return key-down acts like typing and pressing Enter; passing empty
        // text submits what has already been entered.
        Control Edit = Root(View).Controls.Find(Name, true).First();
        Edit.Text = Text;
        Call(Edit, "OnKeyDown", new KeyEventArgs(Keys.Return));
    }

    // Obj 的私有方法作委托（对话框的回调）
    private static T Callback<T>(object Obj, string Name, params Type[] Args) where T : Delegate
    {
        // The parameter types must match exactly. Out string parameters are given as
        // typeof(string).MakeByRefType(). If no method matches, Method is null and CreateDelegate
        // throws rather than returning a null delegate.
        MethodInfo Method = Obj.GetType().GetMethod(Name, BindingFlags.Instance | BindingFlags.NonPublic, null, Args, null);
        return (T)Delegate.CreateDelegate(typeof(T), Obj, Method);
    }

    // 点列表第 Row 行
    private static void Select(TouchSimpHandle Page, string Name, int Row)
    {
        // Selecting a row alone does not refresh the page, so the grid's cell-click handler is
        // also called, with null sender and arguments, as a real click would do.
        HtmlListData List = Page.GetHtmlList(Name);
        List.SetSelected(Row);
        Call(List, "OnGridItemCellClick", null, null);
    }

    // Html 控件所绑的实体
    private static T Bound<T>(HtmlContentControl Html) => (T)(Html.DataContext is BindingSource ? ((BindingSource)Html.DataContext).DataSource : Html.DataContext);

    /// <summary>
    /// The views report failures on Console.Error, which is swapped here for a StringWriter. The
    /// finally block restores it even when the action throws. The trimmed text is what the
    /// assertions compare, and it is empty if nothing was reported.
    /// </summary>
    private static string Said(Action Call)
    {
        TextWriter Err = Console.Error;
        StringWriter Text = new StringWriter();
        Console.SetError(Text);
        try { Call(); } finally { Console.SetError(Err); }
        return Text.ToString().Trim();
    }

    // 会员卡 80000001 付 PayAmt
    private static PayList CardPay(double PayAmt) => new PayList() { new PayMeta() { PayNo = "1", PayName = "卡支付", PayType = PayModeType.Card, PayInfo = "80000001", PayAmt = PayAmt, CardPay = new CardPayMeta() { CardNo = "80000001" } } };

    /// <summary>
    /// Single throws unless exactly one pre-order exists on this shift, so a test may call it only
    /// after saving one pre-order.
    /// </summary>
    private static smap Pre() => Rows("Buy_PreMaster", new DBWhere("ShiftSID", Config.ShiftSID)).Single();

    // 收银页的购物车放入两样商品（长棍 ×2、牛角包 ×1，共 32.50）
    private static ProdBuyList TwoInCart(SaleBuyView Sale)
    {
        // The cart belongs to the cashier page, so the pay widget's handlers see these items. The
        // prices give 2 × 12 + 8.50 = 32.50.
        ProdBuyList Cart = Get<ProdBuyList>(Sale, "m_ProdList");
        ProdSearchOpera Search = new ProdSearchOpera(Connect, "1001", "Price");
        Cart.Add("100101", Search.FindProdInfo("100001"), 2);
        Cart.Add("100101", Search.FindProdInfo("100002"), 1);
        return Cart;
    }
    #endregion

    // 购物车两样商品预订：填顾客后付定金 10 元（未经平台的扫码付款不存），存下预订单；预订提货列出该单，提货时以会员卡付余款（支付宝未经平台不存），再提货被拒
    [Fact]
    public void PreOrderWithDepositIsListedAndPickedUpOnce()
    {
        SaleBuyView Sale = Open<SaleBuyView>();
        ProdBuyList Cart = TwoInCart(Sale);
        // The order handle's private OnPrePay and OnPreConfirm are what the real dialogs call
        // back, so the test hands them to the dialogs it builds.
        object Handle = Get<object>(Get<object>(Sale, "m_PayWidget"), "m_OrderHandle");
        PreInfoView Info = new PreInfoView(Cart, Callback<PreInfoView.DelegatePayCall>(Handle, "OnPrePay", typeof(PreUserMeta)));
        Info.ShowDialog(Sale);
        // The name goes in through the text box and the mobile number straight onto the entity;
        // both routes have to reach the saved order.
        Root(Info).Controls.Find("UserName", true).First().Text = "李四";
        Info.GetPreInfo().UserMobile = "13800000001";
        // Confirm passes the filled customer to OnPrePay, which would open the cashier window that
        // the test replaces by calling OnPreConfirm itself.
        Click(Info, "Confirm");
        // 付定金（收银窗在付不足时问"要重新输入吗"，无用户时按"是"，故由测试交定金给确认的回调）
        PayList Deposit = new PayList();
        Deposit.AddOtherPay("0", "现金", 10, "", null);
        PayPreView.DelegateConfirmCall Save = Callback<PayPreView.DelegateConfirmCall>(Handle, "OnPreConfirm", typeof(PreInfoMeta), typeof(string).MakeByRefType());
        PayList Code = new PayList();
        Code.AddOtherPay("9901", "支付宝", 10, "", null);
        // A scan-code payment of 10 that has not gone through the pay platform makes the save
        // return false and stores nothing, so the next save is the only one.
        Assert.False(Save(new PreInfoMeta() { ProdList = Cart, PayList = Code, UserInfo = Info.GetPreInfo() }, out string Err));     // 未经支付平台的扫码付款不存
        Assert.True(Save(new PreInfoMeta() { ProdList = Cart, PayList = Deposit, UserInfo = Info.GetPreInfo() }, out Err), Err);
        smap Master = Pre();
        // State 0 is a booked order not yet picked up. Consume is the full cart of 32.50, and
        // PrePayAmt is the 10 cash deposit.
        Assert.Equal("李四|13800000001|32.50|10.00|0", Master["UserName"] + "|" + Master["UserMobile"] + "|" + Master["Consume"] + "|" + Master["PrePayAmt"] + "|" + Master["State"]);

        PreOrderView Order = Open<PreOrderView>();
        TouchSimpHandle Page = Get<TouchSimpHandle>(Order, "m_ViewFrom");
        // Only the one pre-order on this shift should be listed.
        Assert.Equal(Master["SID"], Page.GetHtmlList("OrderList").GetData().Tovstring("SID").ToStr(","));
        Select(Page, "OrderList", 0);
        // A pre-order's detail shows Step, Prod, Pay and Order sections; a cash sale shows only
        // Prod and Pay.
        Assert.Equal("Step,Prod,Pay,Order", string.Join(",", Page.GetHtmlList("DetailList").GetData().Select(s => (DetailItemType)s["Type"].ToInt())));
        Click(Order, "Button", "PreFin");
        PreFinView Fin = new PreFinView(Master["SID"]);
        Fin.ShowDialog(Order);
        FormClick(Fin, "Confirm");
        // The amounts are built by hand as the pick-up window would pass them: total 32.5 and
        // still due 32.5 - 10 = 22.5. The callback is the pick-up dialog's own OnPayConfirm.
        PayOtherView Other = new PayOtherView(Callback<PayOtherView.DelegateConfirmCall>(Fin, "OnPayConfirm", typeof(PayList), typeof(object), typeof(string).MakeByRefType()), 32.5, 22.5, ExchType.Fin);
        Other.ShowDialog(Order);
        object Types = Get<object>(Other, "m_PayTypeWidget");
        Call(Types, "OnPayTypeClick", new smap("PayNo", "9901", "PayName", "支付宝"));
        // The first Enter fills in the amount and the empty Enter submits; the pay rows that have
        // not been through the platform make the save fail.
        Enter(Other, "PayEnter", "22.5");
        Assert.Equal("保存订单失败！", Said(() => Enter(Other, "PayEnter", "")));
        // Deleting pay row 0 clears the unsettled payment so the card can carry the whole 22.5.
        Click(Other, "Delete", "0");
        Assert.True(Get<BuyPayMoney>(Other, "m_PayData").Card.AddCard(new CardOpera(Connect).GetCardInfo("80000001"), out Err), Err);
        Enter(Other, "PayEnter", "");
        Master = Pre();
        // State 5 is picked up, and FinPayAmt is the 22.50 still due. The card drops from 200 to
        // 177.50.
        Assert.Equal("5|22.50|177.50", Master["State"] + "|" + Master["FinPayAmt"] + "|" + Rows("Card_Info", new DBWhere("CardNo", "80000001")).Single()["Balance"]);
        // Ordered by PID, the 10 cash deposit comes first and the 22.50 card payment second. Both
        // rows carry this shift, so the shift's takings include both.
        Assert.Equal("0:10.00:True,1:22.50:True", string.Join(",", Rows("Buy_PrePay", new DBWhere("SID", Master["SID"]), "PID").Select(s => s["PayNo"] + ":" + s["PayAmt"] + ":" + (s["ShiftSID"] == Config.ShiftSID))));
        PreFinView Again = new PreFinView(Master["SID"]);
        Again.ShowDialog(Order);
        // The order is already in state 5, so a second pick-up is refused with the
        // already-picked-up-or-cancelled message.
        Assert.Equal("单据已提货或作废！", Said(() => FormClick(Again, "Confirm")));
    }

    // 会员卡付清全场九折的预订：预订单按优惠后的应付存下，卡扣余额
    [Fact]
    public void CardPaysDiscountedPreOrderInFull()
    {
        SaleBuyView Sale = Open<SaleBuyView>();
        ProdBuyList Cart = TwoInCart(Sale);
        object Handle = Get<object>(Get<object>(Sale, "m_PayWidget"), "m_OrderHandle");
        // ShopFin with a fixed pick-up time is enough customer information for the cashier window,
        // so no info dialog is needed.
        PreUserMeta User = new PreUserMeta() { UserName = "李四", UserDeliver = BuyDeliverType.ShopFin, UserFinTime = "2099-12-31 10:00" };
        PayPreView Pay = new PayPreView(Callback<PayPreView.DelegateConfirmCall>(Handle, "OnPreConfirm", typeof(PreInfoMeta), typeof(string).MakeByRefType()), User, Cart);
        // The discount and card payments apply only once a member with card 80000001 is attached.
        Pay.SetBuyUser(new BuyUserMeta() { UserType = BuyUserType.Member, CardInfo = new CardOpera(Connect).GetCardInfo("80000001") });
        Pay.ShowDialog(Sale);
        // Clicking discount P01 takes ten percent off the whole order: 32.50 × 0.9 = 29.25.
        Call(Get<object>(Pay, "m_DiscWidget"), "OnDiscItemClick", new smap("PrefNo", "P01"));
        // The card pays exactly the discounted amount, so the empty Enter submits with nothing
        // left to pay.
        Get<BuyPayMoney>(Pay, "m_PayData").Card.SetCardAmt("80000001", 29.25);
        Enter(Pay, "PayEnter", "");
        smap Master = Pre();
        // Consume and PrePayAmt are both the discounted 29.25, and the card balance is 200 - 29.25
        // = 170.75.
        Assert.Equal("29.25|29.25|170.75", Master["Consume"] + "|" + Master["PrePayAmt"] + "|" + Rows("Card_Info", new DBWhere("CardNo", "80000001")).Single()["Balance"]);
    }

    // 全场九折的现金销售单（12 + 8.50 按 18.45 收）：现购单据列出，打印、开发票到小票机；先退长棍、再退牛角包，各写一张负数的退货单（按优惠后的金额退，共 18.45）、原单记退数；退完再退被拒，退货窗可取消
    [Fact]
    public void CashSaleRefundedOnce()
    {
        ProdSearchOpera Search = new ProdSearchOpera(Connect, "1001", "Price");
        // Each product is added once at 12 and 8.50, for 20.50; after ten percent off, 18.45 is
        // charged in cash.
        SaleInfoMeta Info = new SaleInfoMeta() { ProdList = new ProdBuyList(), PayList = new PayList() };
        Info.ProdList.Add("100101", Search.FindProdInfo("100001"), 1);
        Info.ProdList.Add("100101", Search.FindProdInfo("100002"), 1);
        Info.PayList.AddOtherPay("0", "现金", 18.45, "", null);
        // The pay list's surplus is set to the charged 18.45 so the sale balances.
        Info.PayList.UpPaySurp(18.45);
        Assert.True(new BuySaleOrder(Connect).SaveOrderSynch("1001", Info));
        string SID = Rows("Buy_SaleMaster", new DBWhere("ShiftSID", Config.ShiftSID)).Single()["SID"];
        // The receipt log is cleared so the text read afterwards comes only from this sale's print
        // and invoice.
        File.Delete(ReceiptPrint.ReceiptPrinter.LogFile);
        SaleOrderView Order = Open<SaleOrderView>();
        TouchSimpHandle Page = Get<TouchSimpHandle>(Order, "m_ViewFrom");
        // The list may hold other sales, so the row is picked by SID before the click handler is
        // run.
        Page.GetHtmlList("OrderList").SetSelected("SID", SID);
        Call(Page.GetHtmlList("OrderList"), "OnGridItemCellClick", null, null);
        Assert.Equal("Prod,Pay", string.Join(",", Page.GetHtmlList("DetailList").GetData().Select(s => (DetailItemType)s["Type"].ToInt())));
        Click(Order, "Button", "Print");
        Click(Order, "Button", "Invoice");
        string Printed = File.ReadAllText(ReceiptPrint.ReceiptPrinter.LogFile);
        // The printed text must show the sale number, an invoice header with that number, and the
        // baguette line at its list price of 12.
        Assert.True(Printed.Contains("单号 " + SID) && Printed.Contains("发票  单号 " + SID) && Printed.Contains("法式长棍 ×1  12"), Printed);
        Click(Order, "Button", "Refund");
        SaleRefundView Refund = new SaleRefundView(SID);
        Refund.ShowDialog(Order);
        Click(Refund, "ProdItem", "2");
        Click(Refund, "Confirm");
        // The first refund returns the baguette at its discounted share, 12 × 0.9 = 10.8, in the
        // original cash pay type.
        Assert.Equal("现金:10.8", string.Join(",", Get<CalreZa.Refund.SaleRefundHandle>(Refund, "m_Handle").GetEntity().PayList.Select(s => s.PayName + ":" + s.PayAmt)));
        // Confirm only checks the selection and shows the amounts; the refund is written when
        // OnConfirm runs.
        Call(Refund, "OnConfirm", "Confirm", null);   //确定即关窗（未弹出的窗体随即释放），故直接调确定的处理
        SaleRefundView Rest = new SaleRefundView(SID);
        Rest.ShowDialog(Order);
        Click(Rest, "Confirm");
        // The second refund takes the remaining croissant at 8.50 × 0.9 = 7.65, so 10.80 + 7.65 =
        // 18.45 comes back in all.
        Call(Rest, "OnConfirm", "Confirm", null);
        // Refunds point to the sale through RelateSID and are ordered by Consume, so -10.80 comes
        // before -7.65. Each refund has ExchType 1 and exactly one detail row.
        Assert.Equal("1|100001|-10.80,1|100002|-7.65", string.Join(",", Rows("Buy_SaleMaster", new DBWhere("RelateSID", SID), "Consume").Select(s => s["ExchType"] + "|" + Rows("Buy_SaleDetail", new DBWhere("SID", s["SID"])).Single()["ProdNo"] + "|" + s["Consume"])));
        // Each line of the original sale records one unit refunded, and RefundState 2 marks the
        // sale as fully refunded.
        Assert.Equal("1.000,1.000|2", string.Join(",", Rows("Buy_SaleDetail", new DBWhere("SID", SID), "PID").Select(s => s["RefundCnt"])) + "|" + Rows("Buy_SaleMaster", new DBWhere("SID", SID)).Single()["RefundState"]);
        Assert.False(new BuySaleRefund(Connect).VerifRefund(SID, out string Err));
        SaleRefundView Again = new SaleRefundView(SID);
        Again.ShowDialog(Order);
        // With every item refunded nothing can be selected, so Confirm asks for a product first.
        Assert.Equal("请先选择要退的商品！", Said(() => Click(Again, "Confirm")));
        FormClick(Again, "Cancel");
        Assert.Equal(DialogResult.Cancel, Get<Form>(Get<object>(Again, "m_HtmlControl"), "m_Form").DialogResult);
        // Cancelling the dialog writes nothing; the two refunds remain.
        Assert.Equal(2, Rows("Buy_SaleMaster", new DBWhere("RelateSID", SID)).Count());
    }

    // 预订单：未提货的不能退货，可作废（同城配送中的要平台肯取消）；提货后可退货，不能再作废；作废、退货的单列在"已退款"，
    // 预付与提货的卡付都退回（卡余额、当班收款复原）
    [Fact]
    public void PreCancelBeforeAndRefundAfterPickUp()
    {
        // Takings sums the shift's pay rows, so the test can check that refunds bring the shift
        // back to where it started.
        Func<double> Takings = () => Rows("Rare_ShiftPay", new DBWhere("ShiftSID", Config.ShiftSID)).Sum(s => s["PayAmt"].ToDouble());
        double Before = Takings();
        // One order has 10 prepaid by card and stays un-picked-up; the other has nothing prepaid
        // and is picked up next.
        string Open = NewPre(PrePay: 10), Fin = NewPre();
        // The pick-up pays the croissant's full 8.50 by card, taking the card to 200 - 10 - 8.50 =
        // 181.50 before the refunds.
        PreFinInfoMeta Done = new PreFinInfoMeta() { OrderInfo = new BuyPreQuery(Connect).GetOrderInfo(Fin), PayList = CardPay(8.5) };
        Assert.True(new BuyFinOrder(Connect).SaveOrder(Done));
        PreOrderView Order = Open<PreOrderView>();
        PreRefundView Refund = new PreRefundView(Open, PreRefundView.RefundType.Refund);
        Refund.ShowDialog(Order);
        // An order that has not been picked up can only be cancelled, not refunded.
        Assert.Equal("该单不能退货！", Said(() => Click(Refund, "Confirm")));
        PreRefundView Cancel = new PreRefundView(Fin, PreRefundView.RefundType.Cancel);
        Cancel.ShowDialog(Order);
        // A picked-up order can only be refunded, not cancelled.
        Assert.Equal("单据已提货或作废！", Said(() => Click(Cancel, "Confirm")));
        // 同城配送中的单：配送平台（替身）不肯取消时不能作废
        DBSql Sql = new DBSql();
        // With DeliveryStateVerif set for PreCancel, cancelling asks the delivery platform about
        // the linked delivery order DL1 first.
        Sql.AddInsert("Syem_ConfigInfo", new smap("ConfigKay", "DeliveryStateVerif", "ConfigValue", "PreCancel"));
        Sql.AddInsert("Delivery_OrderInfo", new smap("SID", "DL1", "ShopNo", "1001", "PlanNo", "D1", "TradeNo", "T-1"));
        Sql.AddUp("Buy_PreMaster", new smap("DeliverSID", "DL1"), new DBWhere("SID", Open));
        Exec(Sql);
        PreRefundView Busy = new PreRefundView(Open, PreRefundView.RefundType.Cancel);
        Busy.ShowDialog(Order);
        Assert.Equal("请先作废 同城配送！", Said(() => Click(Busy, "Confirm")));
        Sql = new DBSql();
        // Dispose deletes this setting as well, in case an assertion fails before this line.
        Sql.Add("DELETE FROM Syem_ConfigInfo WHERE ConfigKay = 'DeliveryStateVerif'", new smap());   //不查配送状态时照常作废
        Exec(Sql);

        // Both orders go through the same dialog, once as a cancel and once as a refund. OnConfirm
        // is called directly because confirming closes the window.
        foreach (var Item in new[] { new { SID = Open, Type = PreRefundView.RefundType.Cancel }, new { SID = Fin, Type = PreRefundView.RefundType.Refund } })
        {
            PreRefundView View = new PreRefundView(Item.SID, Item.Type);
            View.ShowDialog(Order);
            Click(View, "Confirm");
            Call(View, "OnConfirm", "Confirm", null);
        }
        // The cancelled order ends in state 6 and the refunded one in state 7, both with
        // RefundState 2.
        Assert.Equal("6|2,7|2", string.Join(",", new[] { Open, Fin }.Select(s => Rows("Buy_PreMaster", new DBWhere("SID", s)).Single()).Select(s => s["State"] + "|" + s["RefundState"])));
        // Both card payments come back, 181.50 + 10 + 8.50 = 200.00, and the shift's takings equal
        // their value before the test.
        Assert.Equal("200.00|" + Before, Rows("Card_Info", new DBWhere("CardNo", "80000001")).Single()["Balance"] + "|" + Takings());
        // The refunded filter lists the cancelled order and the refunded one alike.
        Click(Order, "RaidoItem", "Order,OrderRefund");
        Assert.Equal(2, Get<TouchSimpHandle>(Order, "m_ViewFrom").GetHtmlList("OrderList").GetData().size());
    }

    // 存一张明日 10 点本店自取、卡 80000001 预付 PrePay 的预订单（蛋糕由本店制作），返回单号
    private static string NewPre(string ProdNo = "100002", double PrePay = 0)
    {
        // The single item is added under department 100101, the one the constructor configures.
        ProdBuyList Cart = new ProdBuyList();
        Cart.Add("100101", new ProdSearchOpera(Connect, "1001", "Price").FindProdInfo(ProdNo), 1);
        // The SIDs are read before saving so the new order can be found by set difference, since
        // this test's shift may already hold other pre-orders.
        string[] Before = Rows("Buy_PreMaster", null).Select(s => s["SID"]).ToArray();
        // Only product 100005 gets shop 1001 as its making shop, which is what makes it take
        // production capacity at the pick-up slot.
        PreUserMeta User = new PreUserMeta() { UserName = "王五", UserFinTime = sys.GetDay(1) + " 10:00:00", FinShopNo = "1001", MakeShopNo = ProdNo == "100005" ? "1001" : "" };
        // A zero PrePay saves the order with an empty pay list.
        PayList Pay = PrePay > 0 ? CardPay(PrePay) : new PayList();
        Assert.True(new BuyPreOrder(Connect).SaveOrderSynch("1001", new PreInfoMeta() { ProdList = Cart, PayList = Pay, UserInfo = User }));
        return Rows("Buy_PreMaster", null).Select(s => s["SID"]).Except(Before).Single();
    }

    // 扫码：PreFin/单号、外部提货码 EX… 开该单提货，DaySeqPlay/号 叫号，DrawGive/兑奖码 开奖品选择，美团券开券码提货；抖音券由支付平台拒绝
    [Fact]
    public void ScannedCodesOpenTheirJobs()
    {
        string SID = NewPre();
        File.Delete(SpeechService.LogFile);
        // The voucher code is registered with the platform so the cashier search can find its
        // product mapping.
        PayPlatform.Register("Meituan", "123456789012", new Dictionary<string, string>() { { "Name", "长棍券" }, { "Price", "12" }, { "Money", "10" }, { "ProdNo", "100001" } });
        DBSql Sql = new DBSql();
        Sql.AddInsert("Buy_ExtendOrder", new smap("Code", "EX000000001", "SID", SID));   //外部系统给的提货码
        Exec(Sql);
        SaleBuyView Sale = Open<SaleBuyView>();
        // The short-video voucher link is refused by the pay platform, and only the words meaning
        // "does not exist" are checked.
        Assert.Contains("不存在", Said(() => Enter(Sale, "Search", "https://v.douyin.com/AbCdEfGh123/")));
        Assert.Equal("兑奖码不存在！", Said(() => Enter(Sale, "Search", "DrawGive/DRAW9999")));
        // Dialogs open modally only while a form is visible; OnModal then gets each one, records
        // its title and closes it.
        new Form().Show();      // 有可见窗体时对话框才模态弹出：记下标题后关掉
        List<string> Title = new List<string>();
        foreach (string Code in new[] { "PreFin/" + SID, "DaySeqPlay/12", "DrawGive/DRAW0001", "123456789012", "EX000000001" })
        {
            // DaySeqPlay announces a number by speech and opens no dialog, so no handler is
            // registered for it.
            if (!Code.StartsWith("DaySeq")) OnModal(Top => { Title.Add(Top.Text); Top.Close(); });   //搜索框的下拉提示窗可能后开，关的是模态对话框
            Enter(Sale, "Search", Code);
        }
        // The call for number 12 is the last line in the speech log.
        Assert.EndsWith(" 请 12 号取餐", File.ReadAllText(SpeechService.LogFile).Trim());
        // Four dialogs for five codes. The pre-order number and the external code both open
        // pick-up for the same order, so its title appears twice.
        Assert.Equal(new[] { "预订提货 YD" + SID, "奖品选择", "美团券提货", "预订提货 YD" + SID }, Title);
        // The search box's delayed suggestion popup is pumped through here so it cannot open
        // during a later test.
        for (int i = 0; i < 6; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(50); }   //搜索框的延时处理（下拉提示窗）在此走完，不留给后面的测试
    }

    // 美团券提货：券列出所映射的商品；存单前经平台核销（核销窗在测试中不弹出，没确认付成即不存单）；删光券后不能提货；映射套餐的口味记在行上
    [Fact]
    public void MeituanVoucherSaleRunsPlatformBeforeSaving()
    {
        // This code differs from the one in the scan test, so each test registers and checks its
        // own voucher row.
        PayPlatform.Register("Meituan", "223456789012", new Dictionary<string, string>() { { "Name", "长棍券" }, { "Price", "12" }, { "Money", "10" }, { "ProdNo", "100001" } });
        MeituanFinHandle Handle = new MeituanFinHandle(Connect);
        Assert.True(Handle.Init("223456789012", out string Err), Err);
        SaleBuyView Sale = Open<SaleBuyView>();
        CodeFinView Empty = new CodeFinView(Handle);
        Empty.ShowDialog(Sale);
        // The delete button's slot is read from the element, since the list row's key is not known
        // beforehand.
        Click(Empty, "Del", Html(Empty, "Del").FindElementById("Del").Slot);
        Assert.Equal("券列表不能为空！", Said(() => Click(Empty, "Sale")));
        CodeFinView View = new CodeFinView(Handle);
        View.ShowDialog(Sale);
        // The platform's redemption window is not shown, so payment is never confirmed and the
        // save reports failure.
        Assert.Equal("保存订单失败", Said(() => Call(View, "OnSaleConfirm", "Sale", null)));
        // The code's state row records pay type 9805 for 10.00, the voucher's registered Money,
        // even though no sale was saved.
        Assert.Equal("9805:10.00", string.Join(",", Rows("Pay_CodeState", new DBWhere("PayCode", "223456789012")).Select(s => s["PayNo"] + ":" + s["PayAmt"])));
        Assert.Empty(Rows("Buy_SaleMaster", new DBWhere("ShiftSID", Config.ShiftSID)));
        //券映射的套餐中有带口味的商品：弹出口味选择，所选口味记在该行
        Exec(Sql("INSERT INTO Dict_ProdPack (PackNo, PackName, Price, RangeType) VALUES ('P009', '咖啡套餐', 20, 0); INSERT INTO Dict_ProdPackItem (PackNo, PID, ProdNo, Qty, Price) VALUES ('P009', '1', '100006', 1, 20)"));
        try
        {
            new Form().Show();      // 有可见窗体时对话框才模态弹出
            // The handler picks the second taste on the first grid row and clicks the picker's
            // Confirm.
            OnModal(Top =>
            {
                ClickRow(All<GridControl>(Top).Single(), 0, "TastItem", "2");
                HtmlContentControl Total = All<HtmlContentControl>(Top).First(s => s.FindElementById("Confirm") != null);
                Total.ClickElement(Total.FindElementById("Confirm"));
            });
            // GetBuyItem builds the line for package P009 at the voucher money of 10, and the
            // chosen taste is written on that line.
            Assert.Equal("冰", ((ProdBuyMeta)Call(View, "GetBuyItem", "P009", 10D)).Tast);
        }
        finally
        {
            // The package rows are deleted in finally because Dispose does not clean them up.
            Exec(Sql("DELETE FROM Dict_ProdPackItem WHERE PackNo = 'P009'; DELETE FROM Dict_ProdPack WHERE PackNo = 'P009'"));
        }
    }

    // 外卖：快速视图按平台数今日待接单、待取货、退款的单（平台写入的单由测试插入），点单看明细；外卖订单页（菜单 › 其他）按状态与页头所选日期查、点单看明细
    [Fact]
    public void TakeawayOrdersOfTodayPerPlatform()
    {
        string Now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        DBSql Sql = new DBSql();
        // TakeType 1 has TK1 waiting and TK2 accepted today. TakeType 2 has TK3 accepted with an
        // after-sale refund and TK4 in state 2. TK5 is dated yesterday and TK6 tomorrow, so the
        // quick view must leave both out.
        Sql.AddInsert("Take_OrderMaster", new vmap() {
            new smap("SID", "TK1", "ShopNo", "1001", "TakeType", "1", "State", "0", "OptTime", Now), new smap("SID", "TK2", "ShopNo", "1001", "TakeType", "1", "State", "1", "OptTime", Now),
            new smap("SID", "TK3", "ShopNo", "1001", "TakeType", "2", "State", "1", "AfterType", "1", "AfterState", "1", "OptTime", Now), new smap("SID", "TK4", "ShopNo", "1001", "TakeType", "2", "State", "2", "OptTime", Now),
            new smap("SID", "TK5", "ShopNo", "1001", "TakeType", "1", "State", "0", "OptTime", DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss")), new smap("SID", "TK6", "ShopNo", "1001", "TakeType", "1", "State", "0", "OptTime", sys.GetDay(1) + " 09:00:00") });
        Sql.AddInsert("Take_OrderDetail", new vmap() { new smap("SID", "TK1", "PID", "1", "ProdName", "法式长棍", "ItemCnt", "2"), new smap("SID", "TK1", "PID", "2", "ProdName", "牛角包", "ItemCnt", "1") });
        Exec(Sql);
        TakeQuickView Quick = new TakeQuickView();
        Quick.ShowDialog(Open<SaleBuyView>());
        var Entity = Bound<CalreZa.Take.QuickEntityMeta>(Html(Quick, "Close"));
        // Today's counts per platform are waiting/accepted/refund/total: 1/1/0/2 for type 1 and
        // 0/1/1/2 for type 2, where TK4 counts only in the total.
        Assert.Equal("MeiTuan:1/1/0/2,EleMe:0/1/1/2,Mini:0/0/0/0", string.Join(",", Entity.SummaryList.Select(s => s.TakeType + ":" + s.Wait + "/" + s.Buy + "/" + s.Refund + "/" + s.Count)));
        // Clicking TK1 opens its detail in the same dialog, and LinkBack returns to the list.
        Click(Quick, "LinkOrder", "TK1");
        Assert.Equal("法式长棍*2 , 牛角包*1", Bound<CalreZa.Take.OrderEntityMeta>(Html(Quick, "LinkBack")).ProdInfo);
        Click(Quick, "LinkBack");
        Assert.NotNull(Html(Quick, "LinkOrder", "TK3"));
        DaltaTorMain.Menu.NavMenuHandle Menu = new DaltaTorMain.Menu.NavMenuHandle(SignIn(), UserModuType.ShopUser);
        // The page is reached the way a signed-in shop user would reach it, through the Rare
        // submenu's takeaway orders item.
        BaseView Order = Menu.GetMenuItem(Menu.GetSubData("Rare").SelectMany(s => s.MenuList).Single(s => s.Name == "外卖订单").ID);
        Order.Init(null, Connect);
        Order.GetShowView().CreateControl();
        // The waiting filter for today finds only TK1.
        Click(Order, "RaidoItem", "Order,Wait");
        TouchSimpHandle Page = Get<TouchSimpHandle>(Order, "m_ViewFrom");
        Assert.Equal("TK1", Page.GetHtmlList("OrderList").GetData().Tovstring("SID").ToStr(","));
        Select(Page, "OrderList", 0);
        var Detail = Bound<CalreZa.Take.OrderEntityMeta>(Get<HtmlContentControl>(Page.GetHtmlView("DetailView"), "m_HtmlView"));
        Assert.Equal("法式长棍×2,牛角包×1", string.Join(",", Detail.ProdList.Select(s => s.ProdName + "×" + s.ItemCnt)));
        Click(Order, "Date", "OptTime");   // 页头日期选明天
        // The date picker opened by the click is taken to be the last Html control on the open
        // forms.
        HtmlContentControl Calendar = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.OfType<HtmlContentControl>()).Last();
        Calendar.ClickElement(Calendar.FindElement("Day", sys.GetDay(1)));
        Click(Order, "RaidoItem", "Order,Wait");
        // After tomorrow is picked, the same waiting filter finds only TK6.
        Assert.Equal("TK6", Page.GetHtmlList("OrderList").GetData().Tovstring("SID").ToStr(","));
    }

    // 配送预订：选配送、填地址后按配送方案算出配送费，随单存下；提货时（DeliveryFeePay）连配送费一起收
    [Fact]
    public void DeliveryFeeGoesWithPreOrderToPickUp()
    {
        SaleBuyView Sale = Open<SaleBuyView>();
        ProdBuyList Cart = new ProdBuyList();
        Cart.Add("100101", new ProdSearchOpera(Connect, "1001", "Price").FindProdInfo("100001"), 1);
        object Handle = Get<object>(Get<object>(Sale, "m_PayWidget"), "m_OrderHandle");
        // The pay callback always accepts, because this test saves through OnPreConfirm itself.
        PreInfoView Info = new PreInfoView(Cart, s => true);
        Info.ShowDialog(Sale);
        // Slot 1 selects delivery, which requires an address and works out a delivery plan.
        Click(Info, "UserDeliver", "1");
        var User = ((CalreZa.Pre.IPreInfoData)Info).GetEntity();
        User.UserMobile = "13800000004";
        User.UserAddress = "浦东大道 1 号";
        User.UserLocation = "121.50,31.23";
        ((CalreZa.Pre.IPreInfoData)Info).UpDeliverFee();
        Assert.Equal("D1|5.00", User.DeliverPlanNo + "|" + User.DeliverFeeText);
        PayList Cash = new PayList();
        Cash.AddOtherPay("0", "现金", 12, "", null);
        // The 12 cash covers only the baguette, so the 5.00 fee stays unpaid on the order.
        Assert.True(Callback<PayPreView.DelegateConfirmCall>(Handle, "OnPreConfirm", typeof(PreInfoMeta), typeof(string).MakeByRefType())(new PreInfoMeta() { ProdList = Cart, PayList = Cash, UserInfo = User }, out string Err), Err);
        smap Master = Pre();
        Assert.Equal("1|5.00", Master["UserDeliver"] + "|" + Master["DeliverFee"]);
        DBSql Sql = new DBSql();
        // With DeliveryFeePay on, pick-up also collects the fee; Dispose sets it back to 0.
        Sql.AddUp("Syem_ConfigInfo", new smap("ConfigValue", "1"), new DBWhere("ConfigKay", "DeliveryFeePay"));
        Exec(Sql);
        PreFinView Fin = new PreFinView(Master["SID"]);
        Fin.ShowDialog(Sale);
        // The product is already paid, so the amount due at pick-up is just the 5 fee.
        Assert.Equal(5, Get<PreFinHandle>(Fin, "m_Handle").GetFinPayAmt());
    }

    // 配送预订：选常用顾客、在送货地址选择里搜地址确定，顾客名与地址显示在各自框中，确定时连同配送方案交给付款
    [Fact]
    public void DeliveryPreOrderKeepsChosenAddressAndCustomer()
    {
        // The earlier order's SID is the key of the frequent customer picked below.
        string Before = NewPre();
        ProdBuyList Cart = new ProdBuyList();
        Cart.Add("100101", new ProdSearchOpera(Connect, "1001", "Price").FindProdInfo("100001"), 1);
        PreUserMeta Paid = null;
        // The callback keeps the customer it receives and returns true.
        PreInfoView Info = new PreInfoView(Cart, s => (Paid = s) != null);
        Info.ShowDialog(Open<SaleBuyView>());
        // Picking the earlier order's customer fills the name from that order.
        Call(Get<object>(Info, "m_UserWidget"), "OnUserQuickChanged", null, Before);   // 常用顾客
        Click(Info, "UserDeliver", "1");
        new Form().Show();      // 有可见窗体时送货地址选择才模态弹出：搜地址后确定
        // In the address chooser the keyword search is run with Enter, then Confirm takes the
        // result.
        OnModal(Box =>
        {
            Control Keyword = Box.Controls.Find("Keyword", true).First();
            Keyword.Text = "世纪公园";
            Call(Keyword, "OnKeyDown", new KeyEventArgs(Keys.Return));
            HtmlContentControl Frame = Box.Controls.OfType<HtmlContentControl>().First();
            Frame.ClickElement(Frame.FindElementById("Confirm"));
        });
        // Clicking the address field opens the chooser that the OnModal handler completes.
        Click(Info, "DeliverAddress");
        Assert.Equal("王五|上海市浦东新区锦绣路1001号,世纪公园,", string.Join("|", new[] { "UserName", "UserAddress" }.Select(s => Root(Info).Controls.Find(s, true).First().Text)));
        Call(Info, "OnConfirm", "Confirm", null);   //确定即关窗，故直接调确定的处理
        // The customer passed to payment carries the same name, the chosen address and delivery
        // plan D1.
        Assert.Equal("王五|上海市浦东新区锦绣路1001号,世纪公园,|D1", Paid.UserName + "|" + Paid.UserAddress + "|" + Paid.DeliverPlanNo);
    }

    #region 规则
    // 预订信息：缺顾客姓名与电话、配送缺地址、蛋糕的制作门店该时段做不下的都不交给付款；作废的单不占产能
    [Fact]
    public void PreInfoRefusesMissingContactAddressAndFullSlot()
    {
        // The same pick-up time as the order NewPre saves, so both orders compete for one making
        // slot.
        string FinTime = sys.GetDay(1) + " 10:00:00";
        ProdBuyList Cart = new ProdBuyList();
        // Two of the made-to-order product 100005 on top of the one already booked fill the slot.
        Cart.Add("100101", new ProdSearchOpera(Connect, "1001", "Price").FindProdInfo("100005"), 2);
        string SID = NewPre("100005");
        bool Paid = false;
        PreInfoView Info = new PreInfoView(Cart, s => Paid = true);
        Info.ShowDialog(Open<SaleBuyView>());
        // Neither name nor phone is filled in at first, so Confirm stops before anything else is
        // checked.
        Assert.Equal("请填写顾客姓名或电话！", Said(() => Click(Info, "Confirm")));
        Info.GetPreInfo().UserMobile = "13800000002";
        Click(Info, "UserDeliver", "1");
        Assert.Equal("请填写配送地址！", Said(() => Click(Info, "Confirm")));
        // Slot 0 switches back to pick-up in the shop, which needs no address.
        Click(Info, "UserDeliver", "0");
        Info.GetPreInfo().UserFinTime = FinTime;
        // The making shop is set to 1001 for this product, and the slot is reported full.
        Assert.Equal("1001|" + "该时段制作已满，请另选提货时间！", Info.GetPreInfo().MakeShopNo + "|" + Said(() => Click(Info, "Confirm")));
        // None of the refusals reached the pay callback.
        Assert.False(Paid);
        // Cancelling the booked order frees its share of the slot, so the same details now pass.
        Assert.True(new BuyPreCancel(Connect).CancelOrder(SID));   // 作废的单不再占该时段产能
        Call(Info, "OnConfirm", "Confirm", null);   //确定即关窗，故直接调确定的处理
        Assert.True(Paid);
    }

    // 修改预订信息：改动的列记入修改记录（记录查询列出列名）；付清的单提货时待付 0，不经收银窗即提货；已提货的单不能再改
    [Fact]
    public void PreEditLogsChangesUntilPickedUp()
    {
        // A prepaid 8.5 covers the croissant's full price, so nothing is left to pay at pick-up.
        string SID = NewPre(PrePay: 8.5);
        // A view built from an existing order edits it instead of starting a new one.
        PreInfoView Edit = new PreInfoView(new BuyPreQuery(Connect).GetOrderInfo(SID));
        PreOrderView Order = Open<PreOrderView>();
        Edit.ShowDialog(Order);
        Edit.GetPreInfo().UserMobile = "13900000003";
        Root(Edit).Controls.Find("UserMemoStr", true).First().Text = "少糖";
        Call(Edit, "OnConfirm", "Confirm", null);
        // Only the two changed columns are logged, each with an empty old value because NewPre set
        // neither.
        Assert.Equal("UserMobile::13900000003,UserMemoStr::少糖", string.Join(",", Rows("Buy_PreUserLog", new DBWhere("SID", SID)).Select(s => s["FieldKay"] + ":" + s["OldValue"] + ":" + s["NewValue"])));
        Select(Get<TouchSimpHandle>(Order, "m_ViewFrom"), "OrderList", 0);
        Click(Order, "Button", "PreUserLog");   // 记录查询：弹出的列表列出改动
        DataGridView Log = All<DataGridView>(Application.OpenForms.Cast<Form>().Last()).Single();
        // The log dialog shows display names for the same columns.
        Assert.Equal("电话::13900000003,备注::少糖", string.Join(",", Log.Rows.Cast<DataGridViewRow>().Select(s => s.Cells["FieldKay"].Value + ":" + s.Cells["OldValue"].Value + ":" + s.Cells["NewValue"].Value)));
        // The log form is hidden so it is not the last open form for later lookups; Dispose
        // disposes it.
        Log.FindForm().Hide();
        PreFinView Fin = new PreFinView(SID);
        Fin.ShowDialog(Order);
        // Nothing is due, so Confirm completes the pick-up without opening the cashier window.
        FormClick(Fin, "Confirm");
        smap Master = Pre();
        // State 5 with 0.00 paid at pick-up, and the prepayment is the only pay row.
        Assert.Equal("5|0.00|1", Master["State"] + "|" + Master["FinPayAmt"] + "|" + Rows("Buy_PrePay", new DBWhere("SID", SID)).Count());
        Click(Order, "RaidoItem", "Order,OrderSucce");
        Select(Get<TouchSimpHandle>(Order, "m_ViewFrom"), "OrderList", 0);
        // Once the order is picked up, editing it is refused.
        Assert.Equal("该单已提货无法修改!", Said(() => Click(Order, "Button", "PreUserEdit")));
    }
    #endregion
}
