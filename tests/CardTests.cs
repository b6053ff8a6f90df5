/*
 * Runs the front-desk card screens and card handlers end to end against the shared database: card
 * query, the card panel, issuing through the launch page and dialog, top-ups with payment and
 * gifts, and the issuing and top-up rules. Page hosts a menu page, Find, Enter and Click drive its
 * Html controls, and Data unwraps bound entities. The card reader works through the CardReader.txt
 * file: tests write a card number there before reading, and read the number and CardID back after
 * issuing. Dispose undoes the card, ticket, benefit, launch and income writes so the seeded cards
 * look the same to the next test.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DaltaTorCard;
using DaltaTorCard.Widget;
using DaltaTorGive;
using DevExpress.XtraEditors;
using ModuBase;
using ModuClientView;
using ModuConfig;
using ModuControl;
using ModuData;
using ModuHandleCard;
using ModuHandleGive;
using ModuHandlePay;
using NorleZo;
using TorteRia;
using Xunit;
using static TestUtil;
using CardEntityMeta = DaltaTorCard.Widget.CardEntityMeta;

// 前台会员卡（005）：种子卡 80000001（普通卡，券 V0001、权益 B1 与过期的 B2、标签 T1）、80000002（储值卡，余额 50）、
// 80000003（储值卡，李四）、80000020（制好未发行的储值卡）；储值卡须设密码、可写卡、一店发行；一店充值不低于 50 元
[Collection("TorteRia")]
public class CardTests : IDisposable
{
    /// <summary>
    /// Minimal dialog host: it shares the test Connect, Invoke runs the delegate at once on the
    /// calling thread, IsShow always reports shown, and one bare Control serves as the show view.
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
    /// Sits beside the test assembly; Dispose deletes it so a card written by one test cannot be
    /// read by the next.
    /// </summary>
    private static readonly string Reader = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CardReader.txt");

    /// <summary>
    /// Config is static, so every test sets shop 1001, which the seeds and the "1001" arguments
    /// below assume.
    /// </summary>
    public CardTests()
    {
        Config.ShopNo = "1001";
    }

    /// <summary>
    /// Restores the seeds the tests change: removes issued card 80000030, returns premade 80000020
    /// to state 0 with no holder or password, puts back the balances and scores of 80000001
    /// (200/35) and 80000002 (50/0), frees ticket Q0005, and clears 80000002's benefits and both
    /// launch orders.
    /// </summary>
    public void Dispose()
    {
        DBSql Sql = new DBSql();
        Sql.AddDel("Card_Info", new DBWhere("CardNo", "80000030"));
        Sql.AddUp("Card_Info", new smap("State", "0", "Name", "", "Mobile", "", "CardPass", ""), new DBWhere("CardNo", "80000020"));
        Sql.AddUp("Card_Info", new smap("Balance", "50", "Score", "0"), new DBWhere("CardNo", "80000002"));
        Sql.AddUp("Card_Info", new smap("Balance", "200", "Score", "35"), new DBWhere("CardNo", "80000001"));
        Sql.AddUp("Ticket_Info", new smap("State", "0", "CardNo", ""), new DBWhere("TicketNo", "Q0005"));
        Sql.AddDel("Card_Bene", new DBWhere("CardNo", "80000002"));
        Sql.AddDel("Card_LaunchOrder", new DBWhere("CardNo", new vstring("80000020", "80000030")));
        // Pays and gives are deleted through a subquery on Card_IncomeOrder, so they must run
        // before the orders are deleted; otherwise they would match nothing.
        Sql.Add("DELETE FROM Card_IncomePay WHERE IncomeSID IN (SELECT IncomeSID FROM Card_IncomeOrder)", null);
        Sql.Add("DELETE FROM Card_IncomeGive WHERE IncomeSID IN (SELECT IncomeSID FROM Card_IncomeOrder)", null);
        Sql.Add("DELETE FROM Card_IncomeOrder", null);
        Exec(Sql);
        File.Delete(Reader);
        // Copied to an array first because disposing a form removes it from Application.OpenForms
        // while the loop is enumerating it.
        foreach (Form Item in Application.OpenForms.Cast<Form>().ToArray()) Item.Dispose();
    }

    // 菜单页建好后其 Html 控件
    private static BaseView Page(BaseView View)
    {
        // The page gets its Html controls only once it is hosted in a ManageView over a new Form;
        // CreateControl then forces the handles and child controls to exist without showing
        // anything.
        ManageView Manage = new ManageView();
        Manage.Init(new Form(), Connect);
        Manage.SetMainPage(View);
        View.GetShowView().CreateControl();
        return View;
    }

    /// <summary>
    /// Tags are compared by reference, so Tag must be the very view object the handler returned,
    /// e.g. Handle.GetHtmlView("CardView").
    /// </summary>
    private static HtmlContentControl Find(Control Root, object Tag) => TestUtil.All<HtmlContentControl>(Root).First(s => s.Tag == Tag);

    // 框上的编辑框（Control）或就地编辑器（Edit）
    private static void Enter(HtmlContentControl Html, string Name, string Text)
    {
        // Only direct children are searched. A field without a child edit box is edited through
        // the control's in-place editor, whose value counts only after PostEditor.
        Control Edit = Html.Controls.Find(Name, false).FirstOrDefault();
        if (Edit != null) { Edit.Text = Text; return; }
        Html.ShowEditor(Name);
        Html.ActiveEditor.Text = Text;
        Html.PostEditor();
    }

    /// <summary>
    /// With a Slot, the element is the one with that id that carries the slot, e.g.
    /// Button/HeadQuery; without one, it is found by id alone.
    /// </summary>
    private static void Click(HtmlContentControl Html, string Id, string Slot = null) => Html.ClickElement(Slot == null ? Html.FindElementById(Id) : Html.FindElement(Id, Slot));

    /// <summary>
    /// Views bind either the entity itself or a BindingSource around it, and both give back the
    /// entity.
    /// </summary>
    private static T Data<T>(object Source) => (T)(Source is BindingSource ? ((BindingSource)Source).DataSource : Source);

    #region 各项工作

    // 卡查询：按手机号查到卡并显示其卡面；读卡器上的卡读出来
    [Fact]
    public void CardQueryFindsByMobileAndReadsTheReader()
    {
        // m_ViewFrom holds the page's handler, through which the list and card views are read.
        BaseView View = Page(new CardListQuery());
        TouchSimpHandle Handle = Get<TouchSimpHandle>(View, "m_ViewFrom");
        HtmlContentControl Head = TestUtil.All<HtmlContentControl>(View.GetShowView()).First(s => s.Name == "HtmlHead");
        Enter(Head, "Search", "13900002222");
        Click(Head, "Button", "HeadQuery");
        ListViewData List = Handle.GetListView("CardList");
        // Mobile 13900002222 belongs only to 李四's card, so the list holds exactly 80000003.
        Assert.Equal("80000003", List.GetData().Tovstring("CardNo").ToStr(","));
        List.SetRowFocused(List.FindRowData("CardNo", "80000003"));
        Assert.Equal("李四", Data<CardEntityMeta>(Handle.GetHtmlView("CardInfo").GetDataSource()).Name);

        // DeviceRead takes the card number from the reader file, so the list becomes just that
        // card and the panel shows 张三 as holder.
        File.WriteAllText(Reader, "80000001\n");
        Click(Head, "Button", "DeviceRead");
        Assert.Equal("80000001", List.GetData().Tovstring("CardNo").ToStr(","));
        List.SetRowFocused(List.FindRowData("CardNo", "80000001"));
        Assert.Equal("张三", Data<CardEntityMeta>(Handle.GetHtmlView("CardInfo").GetDataSource()).Name);
    }

    // 卡面：卡种、券（按类别筛）、未过期的权益、标签、本店可用的充值方案及其赠送
    [Fact]
    public void CardPanelShowsTicketsBenefitsTagsAndSchemes()
    {
        CardInfoView View = new CardInfoView("80000001");
        // ShowDialog with a Host builds the dialog and returns, so its Html control can be read
        // straight away.
        View.ShowDialog(new Host());
        HtmlContentControl Html = (HtmlContentControl)((IFormShow)View).GetShowView();
        CardEntityMeta Card = Data<CardEntityMeta>(Html.DataContext);
        Assert.Equal("普通会员卡", Card.CardTypeName);
        Assert.Equal("九折电子券 1", string.Join(",", Card.TicketSum.Select(s => s.Name + " " + s.Num)));
        // The expired benefit B2 is left out, so only one benefit is listed.
        Assert.Equal("生日九折", string.Join(",", Card.BeneList.Select(s => s.BeneName)));
        Assert.Equal("常客", string.Join(",", Card.TagActive.Select(s => s.TagName)));
        // I500 does not appear; it is a scheme card 80000001 may not use, as the rule test below
        // shows.
        Assert.Equal("I100,I200", string.Join(",", Card.IncomeList.Select(s => s.IncomeNo)));

        // Picking ticket category T02 narrows TicketCurrent to that category, here only V0001.
        Click(Html, "Ticket", "T02");
        Assert.Equal("V0001", Card.TicketCurrent.Single().TicketNo);
        Click(Html, "Link", "default");
        Click(Html, "IncomeItem", "I100");
        // Selecting scheme I100 fills IncomeGift with its gift amount.
        Assert.Equal("10.00元", Card.IncomeGift);
    }

    // 卡发行页：新卡号按所选卡种、密码写入卡表与发卡单，卡号与卡内码写到读卡器
    [Fact]
    public void LaunchPageIssuesCardWithTypeAndPasswordAndWritesIt()
    {
        BaseView View = Page(new LaunchOrderView());
        TouchSimpHandle Handle = Get<TouchSimpHandle>(View, "m_ViewFrom");
        HtmlContentControl Html = Find(View.GetShowView(), Handle.GetHtmlView("CardView"));
        // Selects card type 02 from the issue list; the saved row then carries CardType 02.
        Click(Html, "IssueList", "02");
        Enter(Html, "CardNo", "80000030");
        Enter(Html, "Name", "王五");
        Enter(Html, "Mobile", "13700003333");
        // The password is put straight onto the launch handler's entity, reached through the
        // widget's m_Handle field.
        Get<LaunchHandle>(Get<LaunchWidget>(View, "m_LaunchWidget"), "m_Handle").GetEntity().CardPass = "8888";
        Click(Html, "Save");

        smap Card = Rows("Card_Info", new DBWhere("CardNo", "80000030")).Single();
        // State 1 marks the card as issued; Dispose deletes the row again.
        Assert.Equal("02|王五|13700003333|1", Card["CardType"] + "|" + Card["Name"] + "|" + Card["Mobile"] + "|" + Card["State"]);
        // The password is stored in CardVerif.EncryptPass form, not as typed.
        Assert.Equal(CardVerif.EncryptPass("8888"), Card["CardPass"]);
        // Saving writes the card number and the new CardID to the reader, one per line.
        Assert.Equal("80000030\n" + Card["CardID"] + "\n", File.ReadAllText(Reader));
        Assert.Equal("02", Rows("Card_LaunchOrder", new DBWhere("CardNo", "80000030")).Single()["CardType"]);
    }

    // 发卡对话框：制好的卡查出后补上持卡人发行，对话框交回卡号
    [Fact]
    public void LaunchDialogIssuesPremadeCard()
    {
        CardLaunchView View = new CardLaunchView();
        View.ShowDialog(new Host());
        HtmlContentControl Html = (HtmlContentControl)((IFormShow)View).GetShowView();
        // Chooses launch option 1, which the launch order records as LaunchType 1.
        Click(Html, "Launch", "1");
        Enter(Html, "CardNo", "80000020");
        // CardQuery loads the premade card 80000020 so the holder fields can be filled in before
        // saving.
        Click(Html, "CardQuery");
        Enter(Html, "Mobile", "13700004444");
        Get<LaunchHandle>(Get<LaunchWidget>(View, "m_LaunchWidget"), "m_Handle").GetEntity().CardPass = "1234";
        Call(View, "OnSave", "Save", null);     // 点"发卡"（对话框关闭时窗体即释放，故直接调）

        Assert.Equal("80000020", View.GetCardNo());
        smap Card = Rows("Card_Info", new DBWhere("CardNo", "80000020")).Single();
        // The premade card moves from state 0 to issued, with the entered mobile.
        Assert.Equal("1|13700004444", Card["State"] + "|" + Card["Mobile"]);
        Assert.Equal("1", Rows("Card_LaunchOrder", new DBWhere("CardNo", "80000020")).Single()["LaunchType"]);
    }

    // 充值：选方案付款后卡加充值与赠送金额、积分，得到赠送的权益，记下充值单与付款；未付成的扫码付款不充
    [Fact]
    public void TopUpWithSchemeRaisesBalanceAndRecordsOrderAndPay()
    {
        CardInfoView View = new CardInfoView("80000002");
        View.ShowDialog(new Host());
        HtmlContentControl Html = (HtmlContentControl)((IFormShow)View).GetShowView();
        // Scheme I500 on card 80000002 adds the 500 paid plus 60 given.
        Click(Html, "IncomeItem", "I500");
        CardInfoWidget Widget = Get<CardInfoWidget>(View, "m_CardWidge");
        IncomeWidget Income = Get<IncomeWidget>(Widget, "m_IncomeWidget");
        // Builds the order info for the selected scheme, the same input OnOrderConfirm receives
        // below.
        CardIncomeInfoMeta Info = Income.NewIncomeInfo("80000002", Get<CardInfoHandle>(Widget, "m_Handle").GetIncome());
        Assert.False((bool)Call(Income, "OnOrderConfirm", new PayList() { new PayMeta() { PayNo = "9901", PayName = "支付宝", PayAmt = 500 } }, Info, null));   //未经支付平台的扫码付款不存
        new Form().Show();      // 有可见窗体时付款窗才模态弹出：现金付清
        // OnModal handles the pay window once it opens: 500 with Return pays cash, then an empty
        // entry with Return confirms the payment.
        OnModal(Box =>
        {
            Control Edit = Box.Controls.Find("PayEnter", true).First();
            foreach (string Text in new[] { "500", "" })
            {
                Edit.Text = Text;
                Call(Edit, "OnKeyDown", new KeyEventArgs(Keys.Return));
            }
        });
        // IncomePay opens the pay window and, once payment is made, saves the top-up.
        Click(Html, "IncomePay");

        smap Card = Rows("Card_Info", new DBWhere("CardNo", "80000002")).Single();
        // 50 seed balance + 500 paid + 60 given = 610.
        Assert.Equal(610, Card["Balance"].ToDouble());
        Assert.Equal(610, Data<CardEntityMeta>(Html.DataContext).Balance);   // 卡面即显示充值后的余额
        Assert.Equal(100, Card["Score"].ToDouble());
        smap Order = Rows("Card_IncomeOrder", new DBWhere("CardNo", "80000002")).Single();
        Assert.Equal("I500", Order["IncomeNo"]);
        // Only the cash pay (PayNo 0, 500) is stored; the refused 9901 attempt left no row.
        Assert.Equal("0|500", string.Join(",", Rows("Card_IncomePay", new DBWhere("IncomeSID", Order["IncomeSID"])).Select(s => s["PayNo"] + "|" + s["PayAmt"].ToDouble())));
        // B2 here is granted by scheme I500 to 80000002, which had no benefits before.
        Assert.Equal("B2", new CardBeneQuery(Connect).QueryCardBene("80000002").Single().BeneNo);
    }

    // 带赠品的充值：方案的赠品在赠送选择中选定，记入充值单，赠送的券绑到卡上
    [Fact]
    public void TopUpWithGiftsRecordsChosenGiftsAndBindsTheTicket()
    {
        CardInfoMeta Card = new CardOpera(Connect).GetCardInfo("80000001");
        // I200 is one of the schemes listed for 80000001 at shop 1001.
        CardIncomeMeta Income = new CardIncomeOpera(Connect).GetIncomeList("1001", Card).FindItem(s => s.IncomeNo == "I200");
        // The gift choices come from the scheme's give plan; SetCardInfo names the card that given
        // tickets are bound to, as the last check shows.
        GiveSelectView Give = new GiveSelectView(new CardIncomeOrder(Connect).GetIncomeGive("1001", Income));
        Give.SetCardInfo(Card);
        Give.ShowDialog(new Host(), "赠送选择");
        object Prod = Get<object>(Give, "m_ProdWidget");
        // Picks product 100001 as the gift product, after which OnConfirm accepts the choices.
        Call(Prod, "OnProdItem", "ProdItem", new HtmlEventArgs() { Slot = "100001", Meta = Get<ProdHandle>(Prod, "m_Handle").GetViewData().Single() });
        Assert.True((bool)Call(Give, "OnConfirm"));

        CardIncomeInfoMeta Info = new CardIncomeInfoMeta() { CardInfo = Card, IncomeInfo = Income, GiveList = Give.GetGiveList() };
        PayList Pays = new PayList() { new PayMeta() { PayNo = "0", PayName = "现金", PayAmt = 200 } };
        // OnOrderConfirm stores the order with the 200 cash pay directly, without going through
        // the pay window.
        Assert.True((bool)Call(new IncomeWidget(new Host()), "OnOrderConfirm", Pays, Info, null));
        // 200 restored by Dispose + 200 paid = 400; no cash gift is credited by I200.
        Assert.Equal(400, new CardOpera(Connect).GetCardInfo("80000001").Balance);
        smap Order = Rows("Card_IncomeOrder", new DBWhere("CardNo", "80000001")).Single();
        // Gives are read ordered by ItemType: product 100001 first, then ticket Q0005.
        Assert.Equal("100001*1,Q0005*1", string.Join(",", Rows("Card_IncomeGive", new DBWhere("IncomeSID", Order["IncomeSID"]), "ItemType").Select(s => s["ItemNo"] + "*" + s["ItemCnt"].ToDouble())));
        // Q0005 is now state 1 and bound to 80000001; Dispose frees it again.
        Assert.Equal("1|80000001", string.Join(",", Rows("Ticket_Info", new DBWhere("TicketNo", "Q0005")).Select(s => s["State"] + "|" + s["CardNo"])));
    }

    #endregion

    #region 规则

    // 发卡：已有卡号、同一手机号的同类卡、发卡时须设的密码、已发行的制好卡都拒绝
    [Fact]
    public void LaunchRefusesExistingNumberSameTypeMobileMissingPasswordAndIssuedCard()
    {
        LaunchHandle Handle = new LaunchHandle(Connect);
        string Err;
        // The checks below run against type 02, the stored-value card.
        Assert.True(Handle.SetCardType("02", out Err));
        LaunchEntityMeta Entity = Handle.GetEntity();
        // Paired with a fresh mobile, so that only the existing number is at fault.
        Entity.CardNo = "80000001";
        Entity.Mobile = "13700005555";
        Assert.Null(Handle.NewCardInfo(out Err));
        Assert.Equal("卡号80000001已经存在！", Err);
        Entity.CardNo = "80000031";
        // 13800001111 already holds 80000002, which is of the same type 02.
        Entity.Mobile = "13800001111";
        Assert.Null(Handle.NewCardInfo(out Err));   //储值卡须有密码，发卡时可不设（用时先设）
        Assert.Equal("手机号13800001111已有同类卡80000002！", Err);
        Exec(Sql("REPLACE INTO Card_TypeInfo (TypeNo, TypeName, PassType) VALUES ('09', '礼品卡', 2)"));   //发卡时必须设密码的卡种
        // The finally block drops type 09 even when an assertion fails, so later tests never see
        // it.
        try
        {
            Assert.True(Handle.SetCardType("09", out Err));
            Entity.CardNo = "80000031";
            // The mobile holds no type 09 card, so the only fault left is the password that type
            // 09 requires at issue.
            Assert.Null(Handle.NewCardInfo(out Err));
            Assert.Equal("必须输入卡密码！", Err);
        }
        finally
        {
            Exec(Sql("DELETE FROM Card_TypeInfo WHERE TypeNo = '09'"));
        }

        // SetCardInfo loads an existing card for issuing and refuses one that is already issued.
        Assert.False(Handle.SetCardInfo("80000003", out Err));
        Assert.Equal("卡号80000003已经发行！", Err);
    }

    // 充值：低于门店最低额、挂失的卡、卡付、方案不许的付款方式、付款不足、他种卡用储值卡方案都拒绝；充值窗不列卡支付
    [Fact]
    public void TopUpRefusesBelowMinimumLostCardAndWrongPays()
    {
        DBSql Sql = new DBSql();
        // REPLACE leaves a single CardIncomeMin row for the shop whether or not one existed.
        Sql.Add("REPLACE INTO Syem_ShopConfig (ShopNo, ConfigKay, ConfigValue) VALUES ('1001', 'CardIncomeMin', '50')", null);
        Exec(Sql);
        CardVerif Verif = new CardVerif(Connect);
        CardOpera Opera = new CardOpera(Connect);
        CardInfoMeta Card = Opera.GetCardInfo("80000002");
        string Err;
        // 30 is below the 50 minimum.
        Assert.False(Verif.VerifIncome(Card, "1001", 30, out Err));
        Assert.Equal("充值金额不能低于50元！", Err);
        // State 2 is the lost state, and it is refused even for an amount above the minimum.
        Card.State = 2;
        Assert.False(Verif.VerifIncome(Card, "1001", 100, out Err));
        Assert.Equal("卡80000002已挂失！", Err);

        CardIncomeMeta Income = new CardIncomeOpera(Connect).GetIncomeList("1001", Card).FindItem(s => s.IncomeNo == "I500");
        // Card pay (number 1) is refused outright for a top-up.
        Assert.False(Verif.VerifIncomePay(Income, new PayList() { new PayMeta() { PayNo = "1", PayName = "卡支付", PayAmt = 500 } }, out Err));
        Assert.Equal("充值不能用卡支付！", Err);
        // 9902 (微信支付) is outside the pay types I500 allows.
        Assert.False(Verif.VerifIncomePay(Income, new PayList() { new PayMeta() { PayNo = "9902", PayName = "微信支付", PayAmt = 500 } }, out Err));
        Assert.Equal("该充值方案不能用微信支付！", Err);
        // 400 cash does not match the 500 the scheme charges.
        Assert.False(Verif.VerifIncomePay(Income, new PayList() { new PayMeta() { PayNo = "0", PayName = "现金", PayAmt = 400 } }, out Err));
        Assert.Equal("付款合计与充值金额不符！", Err);
        // 80000001 is not of the card type I500 is for.
        Assert.False(new CardIncomeOrder(Connect).VerifSave(Income, "80000001", out Err));
        Assert.Equal("该卡不能用充值方案充500送60！", Err);
        // GetHidePayList gives the pay numbers the pay window must leave out, here only card pay
        // 1.
        Assert.Equal("1", new IncomeHandle(Connect).GetHidePayList(new CardIncomeOpera(Connect).GetIncomeList("1001", Card).FindItem(s => s.IncomeNo == "I100")).ToStr(","));   //充值窗不列卡支付
    }

    #endregion
}
