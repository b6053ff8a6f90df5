/*
 * Runs the pay dialogs and the payment model behind them: cash sale, pre-order deposit, pick-up,
 * top-up, the pay-type list, manual and planned discounts, pay-type rules, tickets, third-party
 * coupons and cards, code payments with remedy, and gift selection. Cart and Money build a 32.5
 * cart and a BuyPayMoney over it. Enter, Click and Shown drive and read the dialogs, IsOK reads
 * the dialog result, Said captures messages, and Wait pumps messages until a platform callback
 * lands. Third-party codes are made known with PayPlatform.Register before they are entered; an
 * unregistered code is refused or left unpaid.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DaltaTorGive;
using DaltaTorPay;
using DevExpress.XtraEditors;
using ModuBase;
using ModuClientView;
using ModuConfig;
using ModuData;
using ModuHandleBase;
using ModuHandleBuy;
using ModuHandleCard;
using ModuHandleGive;
using ModuHandleMoney;
using ModuHandlePay;
using ModuInterPay;
using StandIn;
using TorteRia;
using Xunit;
using static TestUtil;

// 支付（010）与赠送选择（007）：对话框在测试中不弹出，只建好；提示写到标准错误，由测试截下
[Collection("TorteRia")]
public class PayTests
{
    /// <summary>
    /// Minimal dialog host: it shares the test Connect, runs Invoke delegates at once, always
    /// reports shown, and uses a bare Control as its view.
    /// </summary>
    class Host : IBaseHtmlInfo, IFormShow
    {
        private readonly Control m_View = new Control();
        public ConnectManag GetConnect() => Connect;
        public void Invoke(BaseMethodEvent Method) => Method();
        public bool IsShow() => true;
        public Control GetShowView() => m_View;
    }

    /// <summary>
    /// Config is static, so every test resets shop 1001 and a role that allows manual discount and
    /// float, with a lowest discount of 80 and a highest float of 10. ManualDiscountNeedsRoleRight
    /// replaces the role, and this constructor puts it back for the next test.
    /// </summary>
    public PayTests()
    {
        Config.ShopNo = "1001";
        Config.Role = new RoleConfig(new smap("DiscountUse", "1", "FloatUse", "1", "DiscountMin", "80", "FloatMax", "10"));
    }

    // 两行的购物车：法式长棍 12 × 2、牛角包 8.5 × 1，合计 32.5
    private static ProdBuyList Cart(double Qty = 2)
    {
        // Qty changes only the baguette line: 2 gives 32.5, 4 gives 56.5 and 8 gives 104.5.
        ProdBuyList List = new ProdBuyList();
        List.Add(new ProdBuyMeta() { ProdNo = "100001", ProdName = "法式长棍", ItemCnt = Qty, Price = 12, ItemPrice = 12, ItemSum = 12 * Qty });
        List.Add(new ProdBuyMeta() { ProdNo = "100002", ProdName = "牛角包", ItemCnt = 1, Price = 8.5, ItemPrice = 8.5, ItemSum = 8.5 });
        return List;
    }

    private static BuyPayMoney Money(double Qty = 2)
    {
        // Builds a sale over the cart with no dialog, for tests of the payment model alone.
        BuyPayMoney Money = new BuyPayMoney(Connect, "1001");
        Money.Init(Cart(Qty), 0, ExchType.Sale);
        return Money;
    }

    // 执行 Call 期间写到标准错误的提示
    private static string Said(Action Call)
    {
        // The real stderr is put back in finally, so a throwing Call still leaves Console.Error as
        // it was and later output is not swallowed.
        TextWriter Err = Console.Error;
        StringWriter Text = new StringWriter();
        Console.SetError(Text);
        try { Call(); } finally { Console.SetError(Err); }
        return Text.ToString();
    }

    // 界面中含该 id 元素的 Html 控件
    private static HtmlContentControl Html(object View, string Id)
    {
        // The root is searched too, since a dialog's show view can itself be the Html control;
        // First throws when no control has the id.
        Control Root = ((IFormShow)View).GetShowView();
        return new[] { Root }.Concat(All<Control>(Root)).OfType<HtmlContentControl>().First(s => s.FindElementById(Id) != null);
    }

    private static void Click(object View, string Id, string Slot = null)
    {
        HtmlContentControl Control = Html(View, Id);
        Control.ClickElement(Slot == null ? Control.FindElementById(Id) : Control.FindElement(Id, Slot));
    }

    // 界面显示的字段值
    private static string Shown(object View, string Id, string Field) => BaseExtend.ToStr(Html(View, Id).GetFieldValue(Field));

    // 在编辑框输入并回车
    private static void Enter(object View, string Name, string Text)
    {
        // Searches all descendants. An empty text followed by Return is how the pay dialogs are
        // told to save.
        Control Edit = ((IFormShow)View).GetShowView().Controls.Find(Name, true).First();
        Edit.Text = Text;
        Call(Edit, "OnKeyDown", new KeyEventArgs(Keys.Return));
    }

    /// <summary>
    /// The dialog is never really shown, so its result is read from the Form behind it: BaseView
    /// dialogs reach it through m_Host, others through m_HtmlControl.
    /// </summary>
    private static bool IsOK(object Dialog) => Get<Form>(Get<object>(Dialog, Dialog is BaseView ? "m_Host" : "m_HtmlControl"), "m_Form").DialogResult == DialogResult.OK;

    // 等平台的回调（回调经界面线程，故等时处理消息）
    private static void Wait(Func<bool> Done)
    {
        // At most 100 rounds of 50 ms, about 5 seconds. On timeout it returns quietly, and the
        // assertion that follows reports the failure.
        for (int i = 0; i < 100 && !Done(); i++)
        {
            Application.DoEvents();
            Thread.Sleep(50);
        }
    }

    #region 结账

    [Fact]
    public void SaleByCashGivesChangeAndSaleInfo()
    {
        SaleInfoMeta Sale = null;
        // The save callback captures the SaleInfo the dialog hands over and accepts it.
        PaySaleView View = new PaySaleView((SaleInfoMeta Info, out string Err) => { Err = ""; Sale = Info; return true; }, Cart());
        // ShowDialog only builds the dialog here and returns false.
        Assert.False(View.ShowDialog(new Host()));
        Enter(View, "PayEnter", "50");
        // Tendering 50 against 32.5 leaves 17.5 change.
        Assert.Equal(17.5, View.GetCashChange());
        Enter(View, "PayEnter", "");
        Assert.True(IsOK(View));
        PayMeta Cash = Sale.PayList.Single();
        // PayInfo keeps the 50 tendered, while PayAmt is cut to the 32.5 due.
        Assert.Equal("0|50|32.5", Cash.PayNo + "|" + Cash.PayInfo + "|" + Cash.PayAmt);
        Assert.Equal(2, Sale.ProdList.size());
    }

    [Fact]
    public void PaySaveRefusesShortPayAndBigCashChange()
    {
        PaySaleView View = new PaySaleView((SaleInfoMeta Info, out string Err) => { Err = ""; return true; }, Cart());
        View.ShowDialog(new Host());
        Enter(View, "PayEnter", "30");
        // 30 is short of 32.5, so saving is refused.
        Assert.Contains("支付金额不足！", Said(() => Enter(View, "PayEnter", "")));
        Enter(View, "PayEnter", "200");
        // 200 would need 167.5 change, above the 100 cap.
        Assert.Contains("现金找零 不能超过100元！", Said(() => Enter(View, "PayEnter", "")));
        Assert.False(IsOK(View));
    }

    [Fact]
    public void CardPaysAtMostItsBalance()
    {
        PaySaleView View = new PaySaleView((SaleInfoMeta Info, out string Err) => { Err = ""; return true; }, Cart(4));
        // Card 80000002 holds 50 against a 56.5 order, so the card pay starts at its whole
        // balance.
        View.SetBuyUser(new BuyUserMeta() { UserType = BuyUserType.Member, CardInfo = new CardOpera(Connect).GetCardInfo("80000002") });
        View.ShowDialog(new Host());
        BuyPayMoney Money = Get<BuyPayMoney>(View, "m_PayData");
        Assert.Equal(50, Money.Card.GetCardList().Single().PayAmt);
        Click(View, "PayItem", "0");
        // After pay item 0 is selected, entering 56.5 is refused with the card-balance message,
        // since 56.5 exceeds the 50 balance.
        Assert.Contains("卡余额不足！", Said(() => Enter(View, "PayEnter", "56.5")));
        Enter(View, "PayEnter", "40");
        // With 40 entered, 56.5 − 40 = 16.5 is left unpaid.
        Assert.Equal(16.5, Money.Order.GetOrderSum() - Money.Order.GetPaySum());
    }

    [Fact]
    public void PreOrderPaysDepositWithinShopLimit()
    {
        // Deleting before inserting leaves exactly one PrePaymentLimit row for the shop.
        Exec(Sql("DELETE FROM Syem_ShopConfig WHERE ShopNo = '1001' AND ConfigKay = 'PrePaymentLimit'; INSERT INTO Syem_ShopConfig (ShopNo, ConfigKay, ConfigValue) VALUES ('1001', 'PrePaymentLimit', '1')"));
        PreInfoMeta Pre = null;
        PreUserMeta User = new PreUserMeta() { UserDeliver = BuyDeliverType.Deliver, UserAddress = "浦东大道 1 号" };
        PayPreView View = new PayPreView((PreInfoMeta Info, out string Err) => { Err = ""; Pre = Info; return true; }, User, Cart());
        View.ShowDialog(new Host());
        Assert.Equal("浦东大道 1 号", Shown(View, "Close", "UserAddress"));
        // Saving with nothing entered is refused, because the deposit must be above 0.
        Assert.Contains("预订金额必须大于0", Said(() => Enter(View, "PayEnter", "")));
        Enter(View, "PayEnter", "40");
        Enter(View, "PayEnter", "");
        // Removed before the assertion, so a failing check does not leave the limit behind for
        // other tests.
        Exec(Sql("DELETE FROM Syem_ShopConfig WHERE ShopNo = '1001' AND ConfigKay = 'PrePaymentLimit'"));
        // The 40 tendered is recorded as the 32.5 due, and the delivery address reaches the
        // PreInfo.
        Assert.Equal("32.5|浦东大道 1 号", Pre.PayList.Single().PayAmt + "|" + Pre.UserInfo.UserAddress);
    }

    [Fact]
    public void PickUpPaysDeliverFeeAndMarksDiscount()
    {
        PreFinInfoMeta Fin = null;
        // 5 is the delivery fee added at pick-up.
        PayFinView View = new PayFinView((PreFinInfoMeta Info, out string Err) => { Err = ""; Fin = Info; return true; }, Cart(), 5);
        View.ShowDialog(new Host());
        Call(Get<object>(View, "m_DiscWidget"), "OnDiscItemClick", new smap("PrefNo", "P01"));
        Enter(View, "PayEnter", "40");
        Enter(View, "PayEnter", "");
        // P01 takes 32.5 down to 29.25, and the 5 fee brings it to 34.25; IsFinDisc marks that a
        // discount was applied at pick-up.
        Assert.Equal("34.25|True", Fin.PayList.Single().PayAmt + "|" + Fin.IsFinDisc);
    }

    [Fact]
    public void TopUpListsNoCardPayAndTakesCash()
    {
        PayList Paid = null;
        // A top-up of 100 on card 80000001, with exchange type CardIncomePay.
        PayOtherView View = new PayOtherView((PayList List, object Tag, out string Err) => { Err = ""; Paid = List; return true; }, 100, new CardOpera(Connect).GetCardInfo("80000001"), ExchType.CardIncomePay);
        View.SetHidePay(new vstring("1"));     // 充值（005）隐去卡支付
        View.ShowDialog(new Host());
        object Types = Get<object>(View, "m_PayTypeWidget");
        // Card pay 1 is missing from this list, unlike the sale list.
        Assert.Equal("0,2,9815,9901,9902,Add", string.Join(",", Get<PayTypeHandle>(Types, "m_Handle").GetViewData().Select(s => s.PayNo)));
        // The rule still refuses card pay when it is picked by number outside the list.
        Assert.Contains("充值不能用会员卡支付！", Said(() => Call(Types, "OnPayTypeClick", new smap("PayNo", "1", "PayName", "卡支付"))));
        Enter(View, "PayEnter", "100");
        Enter(View, "PayEnter", "");
        Assert.Equal("0|100", Paid.Single().PayNo + "|" + Paid.Single().PayAmt);
    }

    [Fact]
    public void PayTypeListOffersQuickPaysAndOthersUnderMore()
    {
        PaySaleView View = new PaySaleView((SaleInfoMeta Info, out string Err) => { Err = ""; return true; }, Cart());
        View.ShowDialog(new Host());
        object Types = Get<object>(View, "m_PayTypeWidget");
        PayTypeHandle Handle = Get<PayTypeHandle>(Types, "m_Handle");
        // Quick pays are shown directly, with Add last.
        Assert.Equal("0,1,2,9815,9901,9902,Add", string.Join(",", Handle.GetViewData().Select(s => s.PayNo)));
        // The remaining pay types are held apart from the quick list.
        Assert.Equal("9001,9805,9819,9824", Handle.GetOtherPayList().GetKay().ToStr(","));
        Enter(View, "PayEnter", "10");
        Call(Types, "OnPayTypeClick", new smap("PayNo", "9902", "PayName", "微信支付"));
        Enter(View, "PayEnter", "20");
        // Delete slot 0 removes the first pay line, the 10 cash, leaving 20 on 9902.
        Click(View, "Delete", "0");
        Assert.Equal("9902|20", string.Join(",", Get<BuyPayMoney>(View, "m_PayData").GetPayList().Select(s => s.PayNo + "|" + s.PayAmt)));
    }

    [Fact]
    public void CardTicketsBenefitsAndScorePayShowWithCard()
    {
        PaySaleView View = new PaySaleView((SaleInfoMeta Info, out string Err) => { Err = ""; return true; }, Cart(4));
        View.SetBuyUser(new BuyUserMeta() { UserType = BuyUserType.Member, CardInfo = new CardOpera(Connect).GetCardInfo("80000001") });
        View.ShowDialog(new Host());
        BuyPayMoney Pay = Get<BuyPayMoney>(View, "m_PayData");
        // V0001 is the card's 九折 ticket, bound to 80000001.
        Assert.True(Pay.Ticket.AddTicket("V0001", out string Err, "80000001"));
        // UpCardPay refreshes the card's pay line so its TicketCount includes the ticket just
        // added.
        Pay.Card.UpCardPay("80000001");
        // 10% of the 56.5 order gives the 5.65 ticket pay.
        Assert.Equal("5.65|1", Pay.Ticket.GetTicketList().Single().PayAmt + "|" + Pay.Card.GetCardList().Single().TicketCount);
        Click(View, "PayItem", "0");
        CardPayHandle Card = Get<CardPayHandle>(Get<object>(View, "m_CardPayWidget"), "m_Handle");
        ScorePayMeta Score = Card.GetViewData().PayInfo.ScorePay.Single();
        // The card offers its benefit or 不使用, and a score rule of 10 points per yuan with CumulNum
        // 3.
        Assert.Equal("生日九折,不使用|10分抵1元×3", Card.GetBeneMap().GetValue().ToStr(",") + "|" + Score.Score + "分抵" + Score.PayAmt + "元×" + Score.CumulNum);
        Click(View, "TicketDelete", Pay.Ticket.GetTicketList().Single().TicketSID);
        // Deleting the ticket also brings the card's TicketCount back to 0.
        Assert.Equal("0|0", Pay.Ticket.GetTicketList().size() + "|" + Pay.Card.GetCardList().Single().TicketCount);
        Call(Get<object>(View, "m_CardListWidget"), "OnCardDelete", "Delete", new HtmlEventArgs() { Slot = "80000001" });
        // Removing the card removes its pay line, leaving no pays.
        Assert.Equal(0, Pay.GetPayList().size());
    }

    [Fact]
    public void CardPayIsCheckedAgainstSavedBalance()
    {
        BuyPayMoney Pay = Money();
        CardInfoMeta Card = new CardOpera(Connect).GetCardInfo("80000002");
        Assert.True(Pay.Card.AddCard(Card, out string Err));
        // Adding the same card twice is refused.
        Assert.False(Pay.Card.AddCard(Card, out Err));
        Assert.Equal("该卡已添加！", Err);
        // 60 is more than the 50 balance, so VerifPay fails, and VerifPaySurp fails too.
        Pay.Card.SetCardAmt("80000002", 60);
        Assert.False(Pay.Card.VerifPay(out Err));
        Assert.Equal("卡 80000002 余额不足！", Err);
        Assert.False(Pay.Order.VerifPaySurp());
    }

    #endregion

    #region 优惠

    [Fact]
    public void ManualDiscountNeedsRoleRight()
    {
        // An empty role has no manual-discount right.
        Config.Role = new RoleConfig(new smap());
        PaySaleView View = new PaySaleView((SaleInfoMeta Info, out string Err) => { Err = ""; return true; }, Cart());
        View.ShowDialog(new Host());
        Assert.Contains("没有手动优惠权限", Said(() => Click(View, "ManualDisc")));
    }

    [Fact]
    public void CustomFloatViewKeepsRoleLimits()
    {
        CustomFloatView Float = new CustomFloatView(32.5);
        Float.ShowDialog(new Host());
        // 70 is below DiscountMin 80, while 85 is accepted and closes the dialog with OK.
        Assert.Contains("超过最低折扣限制", Said(() => Enter(Float, "Text", "70")));
        Enter(Float, "Text", "85");
        Assert.True(IsOK(Float));
        Float = new CustomFloatView(32.5);
        Float.ShowDialog(new Host());
        // Switching to float mode changes the rendered elements, so the data context is refreshed
        // before the Float options can be clicked.
        Click(Float, "Switch", "Float");
        ((HtmlContentControl)((IFormShow)Float).GetShowView()).RefreshDataContext();
        Click(Float, "Float", "1");
        Assert.Equal("2.5", Float.GetFloatValue());
        // 12 exceeds FloatMax 10.
        Assert.Contains("超过最高折让限制", Said(() => Enter(Float, "Text", "12")));
    }

    [Fact]
    public void ManualDiscountAndRoundOffLowerOrderSum()
    {
        BuyPayMoney Pay = Money();
        Pay.Order.SetDiscount(80);
        Pay.Order.SetFloatAmt(1);
        // 80% of 32.5 is 26, less the float of 1 gives 25; the 7.5 discount is 32.5 − 25.
        Assert.Equal(25, Pay.Order.GetOrderSum());
        Assert.Equal("32.5|7.5", Pay.Order.GetOrderInfo()["OrderTotal"] + "|" + Pay.Order.GetOrderInfo()["OrderDisc"]);
        Assert.True(Pay.Order.IsManualDisc());
    }

    [Fact]
    public void DiscountPlanChangesOrderSum()
    {
        PaySaleView View = new PaySaleView((SaleInfoMeta Info, out string Err) => { Err = ""; return true; }, Cart());
        View.ShowDialog(new Host());
        BuyPayMoney Pay = Get<BuyPayMoney>(View, "m_PayData");
        // Three plans are offered for shop 1001.
        Assert.Equal(new[] { "P01", "P02", "P03" }, Pay.Disc.GetDiscList().Select(s => s.PrefNo));
        Call(Get<object>(View, "m_DiscWidget"), "OnDiscItemClick", new smap("PrefNo", "P01"));
        // P01 takes 10% off, 32.5 × 0.9 = 29.25, and the dialog shows the same sum.
        Assert.Equal(29.25, Pay.Order.GetOrderSum());
        Assert.Equal("29.25", Shown(View, "Close", "OrderSum"));
        // Clicking the selected plan again deselects it and restores 32.5.
        Call(Get<object>(View, "m_DiscWidget"), "OnDiscItemClick", new smap("PrefNo", "P01"));
        Assert.Equal(32.5, Pay.Order.GetOrderSum());
    }

    [Fact]
    public void DiscountPlansKeepTheirRules()
    {
        BuyPayMoney Pay = Money();
        Pay.Disc.SetSelectList("P02");
        // P02 needs 100 yuan, so on 32.5 it changes nothing and VerifDisc refuses it.
        Assert.Equal(32.5, Pay.Order.GetOrderSum());
        Assert.False(Pay.VerifDisc(out string Err));
        Assert.Equal("优惠方案 满100减10 须满 100 元！", Err);
        Pay = Money(8);
        Pay.Disc.SetSelectList("P02");
        // On 104.5 it applies: 104.5 − 10 = 94.5.
        Assert.Equal(94.5, Pay.Order.GetOrderSum());
        Pay.Disc.SetSelectList("P03");
        // P03, a member-card plan, refuses cash (0) as pay type.
        Assert.False(Pay.Disc.VerifPayType("0", out Err));
        Assert.Equal("优惠方案 会员卡九五折 不能使用 现金！", Err);
    }

    #endregion

    #region 付款方式的规则

    [Fact]
    public void PayTypeRulesRefuseWrongPays()
    {
        BuyPayMoney Pay = new BuyPayMoney(Connect, "1001");
        // Init with an amount alone builds a 100 yuan top-up without a cart.
        Pay.Init(100, ExchType.CardIncomePay);
        Assert.False(Pay.VerifAddPayNo("1", out string Err));
        Assert.Equal("充值不能用会员卡支付！", Err);
        Pay.Other.SetOtherAmt("9815", 20);
        Assert.False(Pay.VerifAddPayNo("9805", out Err));
        // 9815 (抖音券) excludes 9805 (美团券), so VerifAddPayNo refuses the second.
        Assert.Equal("美团券 与 抖音券 不能同时使用！", Err);
        Pay.Other.SetOtherAmt("9805", 20);
        // Setting the second amount directly is caught later by VerifMutexPay.
        Assert.False(Pay.VerifMutexPay(out Err));
        Pay.Other.DllOther("9805");
        Pay.Other.SetOtherAmt("9001", 60);
        Assert.False(Pay.VerifLimit(out Err));
        // 9001 (内部挂账) is limited to 50 per payment.
        Assert.Equal("内部挂账 单笔最多支付 50 元！", Err);
        // For 9001 the room left is 100 − 20 paid by 9815 = 80; its own 60 is not counted.
        Assert.Equal(80, Pay.Other.GetSurplusAmt("9001", out string Dll));
        Assert.Equal("9001", Dll);
    }

    [Fact]
    public void OtherPayAboveOrderIsSurplusWithoutChange()
    {
        BuyPayMoney Pay = Money();
        Pay.Other.SetOtherAmt("9815", 40);
        Pay.Cash.SetCashMoney(10);
        // Other pays may exceed the order, so 40 against 32.5 passes VerifPaySurp.
        Assert.True(Pay.Order.VerifPaySurp());
        Assert.True(Pay.Order.IsPaySurplus());
        // With the coupon covering the order, all 10 cash comes back as change.
        Assert.Equal(10, Pay.Cash.GetCashChange());
        PayList List = Pay.GetPayList();
        List.UpPaySurp(Pay.Order.GetOrderSum());
        // After UpPaySurp the first pay line carries 0, and the surplus totals 40 − 32.5 = 7.5.
        Assert.Equal("0|7.5", List[0].PayAmt + "|" + List.GetSum(s => s.PaySurp));
    }

    #endregion

    #region 券

    [Fact]
    public void TicketsAreCheckedAndPayUpToOrder()
    {
        BuyPayMoney Pay = Money();
        // An unknown, a used and an expired code are each refused with their own message.
        Assert.False(Pay.Ticket.AddTicket("Q9999", out string Err));
        Assert.Equal("券 Q9999 不存在！", Err);
        Assert.False(Pay.Ticket.AddTicket("Q0003", out Err));
        Assert.Equal("券 Q0003 已使用！", Err);
        Assert.False(Pay.Ticket.AddTicket("Q0004", out Err));
        Assert.Equal("券 Q0004 已过期！", Err);
        Assert.True(Pay.Ticket.AddTicket("Q0001", out Err));
        // Q0001 pays 10, which is 32.5 − 22.5.
        Assert.Equal(22.5, Pay.Order.GetOrderSum() - Pay.Order.GetPaySum());
        Pay.Order.SetDiscount(25);
        Pay.UpPayData();
        // SetDiscount(25) leaves 25% of 32.5, less than the ticket's 10, so UpPayData cuts the
        // ticket pay to the order sum and the ticket shows surplus.
        Assert.True(Pay.Ticket.IsPaySurplus());
        Assert.Equal(Pay.Order.GetOrderSum(), Pay.Ticket.GetTicketList().Single().PayAmt);
    }

    [Fact]
    public void VirtTicketViewOffersCardTicketsAndChecksThem()
    {
        VirtTicketView View = new VirtTicketView("80000001", Cart());
        View.ShowDialog(new Host());
        TicketEntityList List = Get<TicketEntityList>(View, "m_EntityList");
        // On the 32.5 cart the card's only ticket is flagged as an error; on the 56.5 cart it can
        // be chosen and confirmed.
        Assert.True(List.Single().IsErr);
        View = new VirtTicketView("80000001", Cart(4));
        View.ShowDialog(new Host());
        Call(View, "OnTicketClick", new smap("TicketNo", "V0001"));
        Call(View, "OnConfirm");
        Assert.Equal("V0001", View.GetTicketList().Single().TicketNo);
    }

    #endregion

    #region 第三方券与卡、扫码

    [Fact]
    public void MeituanCodeUnknownIsRefusedKnownIsPaid()
    {
        PayOtherMeta Other = new PayOtherMeta() { PayNo = "9805", WaitAmt = 32.5 };
        PayExtendView View = new PayExtendView(Other);
        View.ShowDialog(new Host(), "美团券");
        // M0404 is not registered with the platform, so it is refused.
        Assert.Contains("券码 M0404 不存在", Said(() => Enter(View, "PayCode", "M0404")));
        PayPlatform.Register("Meituan", "M0200", new Dictionary<string, string>() { { "Name", "双人套餐" }, { "Price", "30" }, { "Money", "25" } });
        Enter(View, "PayCode", "M0200");
        // The same code may be added only once.
        Assert.Contains("该券已经添加过", Said(() => Enter(View, "PayCode", "M0200")));
        Assert.True((bool)Call(View, "OnConfirm"));
        // PayAmt is the coupon's Money of 25, not its Price of 30; PayInfo keeps the code.
        Assert.Equal("25|M0200|0", Other.PayAmt + "|" + Other.PayInfo + "|" + Other.PayDisc);
    }

    [Fact]
    public void YouzanCardPaysUpToItsBalance()
    {
        // The card's balance of 20 is below the 32.5 owed, so it pays 20.
        PayPlatform.Register("YouzanCard", "Y0100", new Dictionary<string, string>() { { "Balance", "20" }, { "Mobile", "13800001111" } });
        PayOtherMeta Other = new PayOtherMeta() { PayNo = "9824", WaitAmt = 32.5 };
        PayExtendView View = new PayExtendView(Other);
        View.ShowDialog(new Host(), "有赞卡");
        Enter(View, "PayCode", "Y0100");
        Assert.True((bool)Call(View, "OnConfirm"));
        Assert.Equal("20|Y0100", Other.PayAmt + "|" + Other.Extend["CardNo"]);
    }

    [Fact]
    public void YouzanCouponIsCheckedForStateAndDates()
    {
        PayPlatform.Register("YouzanTicket", "Z0100", new Dictionary<string, string>() { { "Title", "满减券" }, { "TicketAmt", "15" }, { "Status", "1" }, { "StartTime", "2020-01-01" }, { "ExpireTime", "2020-12-31" } });
        PayPlatform.Register("YouzanTicket", "Z0200", new Dictionary<string, string>() { { "TicketAmt", "15" }, { "Status", "0" } });
        PayPlatform.Register("YouzanTicket", "Z0300", new Dictionary<string, string>() { { "TicketAmt", "15" }, { "Status", "1" }, { "StartTime", "2020-01-01" }, { "ExpireTime", "2099-12-31" } });
        PayOtherMeta Other = new PayOtherMeta() { PayNo = "9819", WaitAmt = 32.5 };
        PayExtendView View = new PayExtendView(Other);
        View.ShowDialog(new Host(), "有赞券");
        // Z0200 has status 0 and is refused on entry; Z0100 passes entry but is refused at confirm
        // because its expiry has passed.
        Assert.Contains("券状态错误！", Said(() => Enter(View, "PayCode", "Z0200")));
        Enter(View, "PayCode", "Z0100");
        Assert.Contains("券已过有效期", Said(() => Call(View, "OnConfirm")));
        Enter(View, "PayCode", "Z0300");
        // Z0300 is still valid, and its TicketAmt of 15 becomes the pay amount.
        Assert.True((bool)Call(View, "OnConfirm"));
        Assert.Equal("15|Z0300", Other.PayAmt + "|" + Other.PayInfo);
    }

    [Fact]
    public void DouyinCodeAddsEachCouponOfTheCode()
    {
        PayPlatform.Register("Douyin", "D0300", new Dictionary<string, string>() { { "Title", "面包代金券" }, { "Price", "10" }, { "CouponPay", "8" }, { "GrouponType", "2" }, { "Count", "2" } });
        PayOtherMeta Other = new PayOtherMeta() { PayNo = "9815", WaitAmt = 32.5 };
        PayExtendView View = new PayExtendView(Other);
        View.ShowDialog(new Host(), "抖音券");
        // Confirming with no coupon entered is refused.
        Assert.Contains("请先添加券", Said(() => Call(View, "OnConfirm")));
        Enter(View, "PayCode", "D0300");
        Assert.True((bool)Call(View, "OnConfirm"));
        // The code holds Count 2 coupons: PayAmt 2 × Price 10 = 20, Num 2, and Type holds one
        // GrouponType per coupon.
        Assert.Equal("20|2|2,2", Other.PayAmt + "|" + Other.Extend["Num"] + "|" + Other.Extend["Type"]);
    }

    [Fact]
    public void CodePayWaitsForPlatformAndLogsTrade()
    {
        PayMeta Pay = new PayMeta() { PayNo = "9902", PayName = "微信支付", PayAmt = 32.5 };
        PayCodeView View = new PayCodeView(new Host(), Cart(), false);
        // A fresh exchange number, so the Pay_CodeState rows checked at the end belong to this run
        // only.
        string ExchNo = sys.GetSID("S");
        ((IPayCodeView)View).ShowView(new ExchMeta() { ExchNo = ExchNo }, Pay);
        // W0001 is not registered, so the platform answers unpaid and the dialog stays open.
        Enter(View, "PayCode", "W0001");
        Wait(() => Shown(View, "Cancel", "PayTip") == "用户未支付");
        Assert.Equal("用户未支付", Shown(View, "Cancel", "PayTip"));
        Assert.False(IsOK(View));
        // Registering the exchange number as a code makes the platform accept it on retry.
        PayPlatform.Register("Code", ExchNo, new Dictionary<string, string>());
        Click(View, "Retry");
        Enter(View, "PayCode", ExchNo);
        Wait(() => IsOK(View));
        Assert.True(IsOK(View));
        // The trade leaves two state rows, 0 then 1, ordered by State.
        Assert.Equal("0,1", Rows("Pay_CodeState", new DBWhere("ExchNo", ExchNo), "State").Tovstring("State").ToStr(","));
    }

    [Fact]
    public void CodePayRemedyCompletesTradePaidLater()
    {
        // A fresh code keeps this test's state rows apart from those of earlier runs.
        string Code = sys.GetSID("R");
        PayMeta Pay = new PayMeta() { PayNo = "9901", PayName = "支付宝", PayAmt = 41.5 };
        PayCodeView View = new PayCodeView(new Host(), null, false);
        ((IPayCodeView)View).ShowView(new ExchMeta() { ExchNo = Code }, Pay);
        Enter(View, "PayCode", Code);
        Wait(() => Shown(View, "Cancel", "PayTip") == "用户未支付");
        PayPlatform.Register("Code", Code, new Dictionary<string, string>());
        // The payment goes through at the platform only after the dialog already shows unpaid.
        PayPlatform.Pay("Code", Code, 41.5, out string Err);
        // OnRemedyList is keyed by trade number; the one whose stored PayCode is this code is
        // picked out from any others.
        string TradeNo = ((smap)Call(View, "OnRemedyList")).GetKay().Single(s => Rows("Pay_CodeState", new DBWhere("TradeNo", s)).GetTop()["PayCode"] == Code);
        // OnRemedyPay completes the late trade, so the dialog closes with OK and the row reaches
        // state 1.
        Call(View, "OnRemedyPay", new HtmlEventArgs(), TradeNo);
        Wait(() => IsOK(View));
        Assert.True(IsOK(View));
        Assert.Equal("1", Rows("Pay_CodeState", new DBWhere("TradeNo", TradeNo)).GetTop()["State"]);
    }

    [Fact]
    public void MeituanRemedyCouponIsNotConsumedAgain()
    {
        string Code = sys.GetSID("M");
        PayPlatform.Register("Meituan", Code, new Dictionary<string, string>() { { "Money", "18" } });
        // Records a waiting state row for the coupon under exchange S0601, after which the
        // platform consumes it.
        new PayCodeStateOpera(Connect).AddWait("1001", "9805", "S0601", sys.GetSID("E"), Code, 18);
        PayPlatform.Pay("Meituan", Code, 18, out string Err);
        PayOtherMeta Other = new PayOtherMeta() { PayNo = "9805", WaitAmt = 18 };
        PayExtendView View = new PayExtendView(Other);
        View.ShowDialog(new Host(), "美团券");
        // Here the remedy list is keyed by the state row's SID.
        string SID = ((smap)Call(View, "OnRemedyList")).GetKay().Single(s => Rows("Pay_CodeState", new DBWhere("SID", s)).GetTop()["PayCode"] == Code);
        Call(View, "OnRemedyPay", new HtmlEventArgs(), SID);
        Assert.True((bool)Call(View, "OnConfirm"));
        // Saving a new exchange S0602 with the remedied coupon still ends with OK, although the
        // platform already consumed the coupon.
        PayExtendTask Task = new PayExtendTask(new Host(), Cart());
        ((IPayCodeView)Task).ShowView(new ExchMeta() { ExchNo = "S0602" }, new PayMeta() { PayNo = "9805", PayAmt = Other.PayAmt, PayInfo = Other.PayInfo, Extend = Other.Extend });
        Wait(() => IsOK(Task));
        Assert.True(IsOK(Task));
    }

    [Fact]
    public void ExtendTaskConsumesCouponAtSave()
    {
        PayPlatform.Register("Meituan", "M0500", new Dictionary<string, string>() { { "Money", "25" } });
        PayMeta Pay = new PayMeta() { PayNo = "9805", PayName = "美团券", PayAmt = 25, PayInfo = "M0500" };
        PayExtendTask Task = new PayExtendTask(new Host(), Cart());
        ((IPayCodeView)Task).ShowView(new ExchMeta() { ExchNo = "S0002" }, Pay);
        // The first save consumes M0500 and succeeds.
        Wait(() => IsOK(Task));
        Assert.True(IsOK(Task));
        Task = new PayExtendTask(new Host(), Cart());
        ((IPayCodeView)Task).ShowView(new ExchMeta() { ExchNo = "S0003" }, Pay);
        // Saving another exchange with the same coupon gets unpaid, since the coupon is already
        // used.
        Wait(() => Shown(Task, "Cancel", "PayTip") == "用户未支付");
        Assert.Equal("用户未支付", Shown(Task, "Cancel", "PayTip"));
        Assert.False(IsOK(Task));
    }

    #endregion

    #region 赠送

    [Fact]
    public void GivePlanFollowsSelectedDiscount()
    {
        BuyPayMoney Pay = Money(8);
        GiveCalcu Calcu = new GiveCalcu(Connect, "1001");
        // Without a discount, no give plan applies to the 104.5 cart.
        Assert.Equal(0, Calcu.GetGivePlan(ExchType.Sale, Pay.Disc.GetSelectList(), Pay.GetPayList()).size());
        Pay.Disc.SetSelectList("P02");
        GivePlanMeta Plan = Calcu.GetGivePlan(ExchType.Sale, Pay.Disc.GetSelectList(), Pay.GetPayList()).Single();
        // P02's plan has one product range of quantity 1, two meals and one ticket range of type
        // T01.
        Assert.Equal("1|2|T01", Plan.ProdRange.Single().Num + "|" + Plan.ProdMeal.size() + "|" + Plan.TicketRange.Single().TypeNo);
    }

    [Fact]
    public void GiveSelectViewReturnsChosenGifts()
    {
        BuyPayMoney Pay = Money(8);
        Pay.Disc.SetSelectList("P02");
        GiveSelectView View = new GiveSelectView(new GiveCalcu(Connect, "1001").GetGivePlan(ExchType.Sale, Pay.Disc.GetSelectList(), Pay.GetPayList()));
        View.ShowDialog(new Host(), "赠送选择");
        // Nothing has been chosen yet, so the product count does not match.
        Assert.Contains("商品数量不匹配", Said(() => Assert.False((bool)Call(View, "OnConfirm"))));
        ProdEntityMeta Prod = Get<ProdHandle>(Get<object>(View, "m_ProdWidget"), "m_Handle").GetViewData().Single();
        Call(Get<object>(View, "m_ProdWidget"), "OnProdItem", "ProdItem", new HtmlEventArgs() { Slot = "100002", Meta = Prod });
        MealEntityMeta Meal = Get<MealHandle>(Get<object>(View, "m_MealWidget"), "m_Handle").GetViewData().Single();
        // Two meal items are picked, one click each.
        Call(Get<object>(View, "m_MealWidget"), "OnMealItem", "MealItem", new HtmlEventArgs() { Slot = Meal.ItemList[0].SID, Meta = Meal });
        Call(Get<object>(View, "m_MealWidget"), "OnMealItem", "MealItem", new HtmlEventArgs() { Slot = Meal.ItemList[1].SID, Meta = Meal });
        // Products and meals are done, but the ticket number is still missing.
        Assert.Contains("录入券编号", Said(() => Assert.False((bool)Call(View, "OnConfirm"))));
        TicketHandle Ticket = Get<TicketHandle>(Get<object>(View, "m_TicketWidget"), "m_Handle");
        string SID = Ticket.GetViewData().ItemList.Single().SID;
        Assert.False(Ticket.VerifAdd(SID, "Q0001", out string Err));
        // Q0001 is already issued, so it cannot be given.
        Assert.Equal("券 Q0001 已发放，不能赠送！", Err);
        Assert.True(Ticket.VerifAdd(SID, "Q0002", out Err));
        Ticket.AddTicket(SID, "Q0002");
        Assert.True((bool)Call(View, "OnConfirm"));
        GiveInfoMeta Give = View.GetGiveList().Single();
        // The gift list is tagged with plan P02 and lists product, meal item and ticket with their
        // counts.
        Assert.Equal("P02:100002*1,100004*2,Q0002*1", Give.PrefNo + ":" + string.Join(",", Give.GiveList.Select(s => s.ItemNo + "*" + s.ItemCnt)));
    }

    #endregion
}
