/*
 * Tests for the front-end shared dialogs and widgets. Most tests build a dialog through Open,
 * which calls ShowDialog with a stub Host and expects false. The test then types into edit boxes,
 * clicks template elements, or calls private handlers through TestUtil's Call and Get. Results
 * come from the dialog's own getters or from the DialogResult of the inner Form, reached through
 * m_HtmlControl and m_Form. Card, shop and product lookups run against the Connect shared by the
 * TorteRia collection. Device tests write a text file beside the test binary and delete it in
 * finally, so later tests start with no file.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DalsaRio;
using DevExpress.XtraEditors;
using ModuBase;
using ModuClientView;
using ModuConfig;
using ModuControl;
using ModuData;
using ModuHandleBase;
using ModuHandleCard;
using TorteRia;
using Xunit;
using static TestUtil;

// 前台公用对话框（001）：测试中对话框不弹出，只建好；确定/取消的结果留在其窗体的 DialogResult
// （关闭即释放窗体，故关闭对话框的点击直接调处理方法，slot 取自模板）
[Collection("TorteRia")]
public class FrameTests
{
    // 打开对话框的父界面
    class Host : IBaseHtmlInfo, IFormShow
    {
        /// <summary>
        /// Returned by GetShowView as the view that dialogs are opened over, and never shown.
        /// </summary>
        private readonly Control m_View = new Control();
        public ConnectManag GetConnect() => Connect;
        /// <summary>
        /// Runs the callback at once on the calling thread, so work a dialog passes to Invoke is
        /// done before the call returns and the test can assert right after.
        /// </summary>
        public void Invoke(BaseMethodEvent Method) => Method();
        public bool IsShow() => true;
        public Control GetShowView() => m_View;
    }

    // 放部件的页面
    class Page : BaseHtmlView
    {
        /// <summary>
        /// Takes the shared test connection, so widgets built on this page query the same database
        /// as the rest of the tests.
        /// </summary>
        public Page() { m_Connect = Connect; }
        /// <summary>
        /// Left empty because the tests wire widgets up themselves.
        /// </summary>
        public override void InitControl() { }
    }

    /// <summary>
    /// Bound in RadioWidgetChecksClickedItem, where the property name IssueList is also the widget
    /// key, the list name and the element id.
    /// </summary>
    public class RadioMeta : BaseMeta
    {
        public RadioEntityList IssueList { get; set; }
    }

    /// <summary>
    /// Keeps what ImgViewWidget writes back: SetPath overwrites Path, and SetImg stores the last
    /// image so its size can be checked.
    /// </summary>
    class ImgHost : IViewImgWidget
    {
        public string Path = "";
        public Image Img;
        public string GetPath() => Path;
        public void SetPath(string FileName) => Path = FileName;
        public void SetImg(Image Img) => this.Img = Img;
    }

    /// <summary>
    /// A false result here means the dialog was only built. The same instance is returned so that
    /// construction and opening fit in one expression.
    /// </summary>
    private static T Open<T>(T Box) where T : BaseHtmlView
    {
        Assert.False(Box.ShowDialog(new Host()));
        return Box;
    }

    private static Control View(BaseHtmlView Box) => ((IFormShow)Box).GetShowView();

    private static HtmlContentControl Html(BaseHtmlView Box) => (HtmlContentControl)View(Box);

    /// <summary>
    /// Reads the private m_HtmlControl and then its private m_Form. That Form carries the OK or
    /// Cancel result after the dialog closes.
    /// </summary>
    private static Form Dialog(BaseHtmlView Box) => Get<Form>(Get<object>(Box, "m_HtmlControl"), "m_Form");

    /// <summary>
    /// A refused input leaves the result at its default, so this stays false until a confirm path
    /// sets OK.
    /// </summary>
    private static bool IsOK(BaseHtmlView Box) => Dialog(Box).DialogResult == DialogResult.OK;

    // 点模板中第一个该 id 的元素
    private static void Click(BaseHtmlView Box, string Id) => Html(Box).ClickElement(Html(Box).FindElementById(Id));

    // 在编辑框输入并回车
    private static void Enter(Control View, string Name, string Text)
    {
        // Searches nested controls by name and takes the first match; throws if none exists.
        Control Edit = View.Controls.Find(Name, true).First();
        Edit.Text = Text;
        // Raises the protected OnKeyDown with Return through reflection, so the box's own Enter
        // handling runs as it would for a real key press.
        Call(Edit, "OnKeyDown", new KeyEventArgs(Keys.Return));
    }

    /// <summary>
    /// Null deletes the file; any other text, including empty, is written to it. The path is under
    /// the application base directory.
    /// </summary>
    private static string Device(string File, string Text)
    {
        string Path = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, File);
        // File.Delete does not throw for an absent file, so clearing twice is harmless.
        if (Text == null) System.IO.File.Delete(Path);
        else System.IO.File.WriteAllText(Path, Text);
        return Path;
    }

    #region 输入框、键盘、选择

    [Fact]
    public void NumInputBoxRefusesValueOutOfRange()
    {
        NumInputBox Box = new NumInputBox("折扣");
        // Range 0 to 100. The first entry, 150, lies above it and must not confirm; the second,
        // 85.5, lies inside.
        Box.SetRange(0, 100);
        Open(Box);
        HtmlContentControl Frame = Dialog(Box).Controls.OfType<HtmlContentControl>().First();
        // Both lookups are joined into one string, so a single assert checks both buttons.
        Assert.Equal("False|True", (Frame.FindElementById("Confirm") != null) + "|" + (Frame.FindElementById("Cancel") != null));   //框上无确定（会跳过范围检查），有取消
        Enter(View(Box), "Input", "150");
        Assert.False(IsOK(Box));
        Enter(View(Box), "Input", "85.5");
        Assert.True(IsOK(Box));
        Assert.Equal(85.5, Box.GetInput());
    }

    [Fact]
    public void TextInputBoxConfirmsVerifiedInput()
    {
        TextInputBox Box = new TextInputBox("券录入");
        // The verifier accepts only input starting with Q and sets Err on every call, whichever
        // way it returns.
        Box.SetVerif((string Input, out string Err) => { Err = "券号不存在"; return Input.StartsWith("Q"); });
        Open(Box);
        // X100 fails the verifier and leaves no OK result; Q100 passes and closes the dialog with
        // OK.
        Enter(View(Box), "Text", "X100");
        Assert.False(IsOK(Box));
        Enter(View(Box), "Text", "Q100");
        Assert.True(IsOK(Box));
        Assert.Equal("Q100", Box.GetInput());
    }

    [Fact]
    public void KeyBoardSwitchesBetweenLettersAndDigits()
    {
        TextInputBox Box = Open(new TextInputBox("手机号"));
        // KeyNum's slot shows which layout is on: q for letters, 1 for digits. Two switches must
        // bring back the letter layout.
        Assert.Equal("q", Html(Box).FindElementById("KeyNum").Slot);
        Click(Box, "KeySwitch");
        Assert.Equal("1", Html(Box).FindElementById("KeyNum").Slot);
        Click(Box, "KeySwitch");
        Assert.Equal("q", Html(Box).FindElementById("KeyNum").Slot);
    }

    [Fact]
    public void SelectBoxReturnsClickedKey()
    {
        // smap takes keys and values in turn, so 9901 and 9902 are the keys. A label may hold a
        // newline.
        SelectBox Box = new SelectBox(new smap("9901", "支付宝\n扫码付款", "9902", "微信支付"));
        bool Result = false;
        // The callback stores the confirm state passed back when the popup closes.
        Box.ShowPopup(new Host(), Box.GetShowPoint(PopupLocation.BottomCenter), (View, ReState) => Result = ReState);
        // The popup is its own form. The HtmlContentControl of the newest open form is taken as
        // the one just shown.
        HtmlContentControl Popup = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.OfType<HtmlContentControl>()).Last();
        // The first Item element is the first key, so 9901 is expected.
        Popup.ClickElement(Popup.FindElementById("Item"));
        Assert.True(Result);
        Assert.Equal("9901", Box.GetSelect());
    }

    [Fact]
    public void GroupCheckedBoxKeepsChecksOfEveryGroup()
    {
        // Two categories with one product each; the first category's product, 100001, is the first
        // Item shown.
        BaseTreeData Tree = new BaseTreeData() { CateData = new smap("01", "面包", "02", "蛋糕") };
        Tree.Data.Add(new smap("Cate", "01", "Kay", "100001", "Name", "法式长棍"));
        Tree.Data.Add(new smap("Cate", "02", "Kay", "100004", "Name", "提拉米苏"));
        GroupCheckedBox Box = Open(new GroupCheckedBox(Tree));
        Click(Box, "Item");
        // Calls the private nav handler with slot 02, as a click on the second category would, so
        // the list now shows 100004.
        Call(Box, "OnNavClick", "Nav", new HtmlEventArgs() { Slot = "02" });
        Assert.Equal("100004", Html(Box).FindElementById("Item").Slot);
        Click(Box, "Item");
        // The check made in the first category survives the switch, so both keys come back.
        Assert.Equal(new[] { "100001", "100004" }, Box.GetChecked());
    }

    [Fact]
    public void RadioWidgetChecksClickedItem()
    {
        HtmlContentControl Control = new HtmlContentControl();
        HtmlViewData View = new HtmlViewData();
        // The view is bound to the control first, then the widget is added, the template set and
        // the data bound.
        View.init(Control);
        string Clicked = null;
        View.AddWidget(new RadioWidget("IssueList", Key => Clicked = Key));
        // Loads the template named Radio from this test assembly.
        View.SetTemplate(typeof(FrameTests).Assembly, "Radio");
        RadioMeta Meta = new RadioMeta() { IssueList = new RadioEntityList("IssueList", new smap("1", "发卡", "2", "换卡")) };
        // Starts with 2 active, so clicking the first item, 1, shows the active key changing.
        Meta.IssueList.SetActive("2");
        View.BindData(Meta);
        // The first IssueList element is item 1. The click must both pass key 1 to the callback
        // and make it active in the list.
        Control.ClickElement(Control.FindElementById("IssueList"));
        Assert.Equal("1", Clicked);
        Assert.Equal("1", Meta.IssueList.GetActive());
    }

    #endregion

    #region 会员卡查找、选择、密码

    [Fact]
    public void FindCardNoFindsByNumberAndMobile()
    {
        CardReadWidget Read = new CardReadWidget(new Host());
        CardInfoMeta Card;
        // 80000001 is found as a card number and 13900002222 as a mobile that leads to card
        // 80000003. ReadSource records which kind matched. Unknown values of either form return
        // false.
        Assert.True(Read.FindCardNo("80000001", out Card));
        Assert.Equal("张三", Card.Name);
        Assert.Equal(CardSourceType.NO, Card.ReadSource);
        Assert.True(Read.FindCardNo("13900002222", out Card));
        Assert.Equal("80000003", Card.CardNo);
        Assert.Equal(CardSourceType.MOBILE, Card.ReadSource);
        Assert.False(Read.FindCardNo("80009999", out Card));
        Assert.False(Read.FindCardNo("13700000000", out Card));
    }

    [Fact]
    public void PayCodeFindsCardOnlyWhileValid()
    {
        DBSql Sql = new DBSql();
        // Removes the card's earlier pay codes so reruns start from the same rows.
        Sql.AddDel("Card_PayCode", new DBWhere("CardNo", "80000001"));
        // One code is 10 seconds old and one is an hour old. Only the newer one may find the card,
        // so the valid age lies between those two.
        Sql.AddInsert("Card_PayCode", new smap("PayCode", "100000000000000001", "CardNo", "80000001", "CreateTime", DateTime.Now.AddSeconds(-10)));
        Sql.AddInsert("Card_PayCode", new smap("PayCode", "100000000000000002", "CardNo", "80000001", "CreateTime", DateTime.Now.AddHours(-1)));
        Exec(Sql);
        CardReadWidget Read = new CardReadWidget(new Host());
        CardInfoMeta Card;
        Assert.True(Read.FindCardNo("100000000000000001", out Card));
        Assert.Equal(CardSourceType.CODE, Card.ReadSource);
        Assert.False(Read.FindCardNo("100000000000000002", out Card));
    }

    // 储值卡只在一店支付，且必须有密码
    [Fact]
    public void FindCardNoRefusesCardsTheShopMayNotTake()
    {
        CardReadWidget Read = new CardReadWidget(new Host());
        CardInfoMeta Card;
        Assert.False(Read.FindCardNo("80000003", out Card));
        // Config.ShopNo is global. It is saved and restored in finally, so a failed assert cannot
        // leave other tests in shop 1002.
        string Shop = Config.ShopNo;
        Config.ShopNo = "1002";
        try
        {
            // The same mobile that finds card 80000003 in the home shop is refused when the shop
            // is 1002.
            Assert.False(Read.FindCardNo("13900002222", out Card));
        }
        finally
        {
            Config.ShopNo = Shop;
        }
    }

    [Fact]
    public void DeviceReadFindsCardOnReader()
    {
        CardReadWidget Read = new CardReadWidget(new Host());
        CardInfoMeta Card;
        // With no file there is no card on the reader, so DeviceRead fails. Writing 80000002 puts
        // that number on the reader.
        Device("CardReader.txt", null);
        Assert.False(Read.DeviceRead(out Card));
        Device("CardReader.txt", "80000002");
        try
        {
            Assert.True(Read.DeviceRead(out Card));
            Assert.Equal(CardSourceType.READ, Card.ReadSource);
        }
        finally
        {
            // Removes the file even when an assert fails, so later reads see no card.
            Device("CardReader.txt", null);
        }
    }

    [Fact]
    public void CardSelectBoxReturnsClickedCard()
    {
        CardSelectBox Box = Open(new CardSelectBox(new CardOpera(Connect).FindMobile("13800001111")));
        // Reads the private entity to check how the first card of the mobile is listed.
        DalsaRio.Card.Entity.CardSelectEntityMeta.CardItemMeta Item = Get<DalsaRio.Card.Entity.CardSelectEntityMeta>(Box, "m_Entity").ItemList.GetTop();
        // The mobile is shown with its middle four digits masked.
        Assert.Equal("138****1111", Item.Mobile);
        Assert.Equal("普通会员卡", Item.CardTypeName);
        // The slot is taken from the first Card element of the rendered template.
        Call(Box, "OnCardSelect", "Card", new HtmlEventArgs() { Slot = Html(Box).FindElementById("Card").Slot });
        Assert.True(IsOK(Box));
        Assert.Equal("80000001", Box.GetCardInfo().CardNo);
    }

    [Fact]
    public void CardLoginBoxFindsTypedCard()
    {
        CardLoginBox Box = Open(new CardLoginBox());
        Assert.Null(Html(Box).FindElementById("Launch"));
        // Typing a card number and pressing Enter confirms the dialog with that card, without a
        // separate lookup step.
        Enter(View(Box), "Text", "80000001");
        Assert.True(IsOK(Box));
        Assert.Equal("张三", Box.GetCardInfo().Name);
    }

    [Fact]
    public void CardViewWidgetShowsCardSetOrFound()
    {
        CardViewWidget Widget = new CardViewWidget(new Page());
        HtmlContentControl Control = new HtmlContentControl();
        HtmlViewData View = new HtmlViewData();
        View.init(Control);
        // The widget renders into the given view data and keeps a private entity, which the later
        // asserts read.
        Widget.OnCardViewCreate("CardView", View);
        CardViewEntityMeta Entity = Get<CardViewEntityMeta>(Widget, "m_Entity");
        Widget.SetCardInfo(new CardOpera(Connect).GetCardInfo("80000001"));
        // Setting a card fills the entity, with the balance shown to two decimals.
        Assert.Equal("200.00", Entity.Balance);
        // A mobile typed into CardFilter replaces the set card with the one it finds, and the
        // entity follows.
        Enter(Control, "CardFilter", "13900002222");
        Assert.Equal("80000003", Widget.GetCardInfo().CardNo);
        Assert.Equal("储值卡", Entity.CardTypeName);
        // Removing clears the card and the CardRemove element, which is then no longer rendered.
        Control.ClickElement(Control.FindElementById("CardRemove"));
        Assert.Null(Widget.GetCardInfo());
        Assert.Null(Control.FindElementById("CardRemove"));
    }

    [Fact]
    public void CardPassEditBoxRefusesTwoDifferentEntries()
    {
        CardPassEditBox Box = Open(new CardPassEditBox(new CardOpera(Connect).GetCardInfo("80000003")));
        // The first entry empties the box for a second entry. A differing second entry, 2222, does
        // not confirm. Typing 1111 again then matches the kept first entry.
        Enter(View(Box), "Pass", "1111");
        Assert.Equal("", View(Box).Controls.Find("Pass", true).First().Text);
        Enter(View(Box), "Pass", "2222");
        Assert.False(IsOK(Box));
        Enter(View(Box), "Pass", "1111");
        Assert.True(IsOK(Box));
        Assert.Equal("1111", Box.GetPass());
    }

    [Fact]
    public void SavedCardPasswordIsVerified()
    {
        DBSql Sql = new DBSql();
        // Card 80000009 is recreated on every run, so its password always starts from this test's
        // value.
        Sql.AddDel("Card_Info", new DBWhere("CardNo", "80000009"));
        Sql.AddInsert("Card_Info", new smap("CardNo", "80000009", "CardType", "02", "Name", "王五"));
        Exec(Sql);
        CardOpera Opera = new CardOpera(Connect);
        // The password is stored encrypted through EditPass, and the box checks typed text against
        // the stored value.
        Assert.True(new CardEditOrder(Connect).EditPass(Opera.GetCardInfo("80000009"), CardVerif.EncryptPass("6666")));
        CardPassVerifBox Box = Open(new CardPassVerifBox(Opera.GetCardInfo("80000009")));
        // 6667 differs by one digit and must not confirm.
        Enter(View(Box), "Pass", "6667");
        Assert.False(IsOK(Box));
        Enter(View(Box), "Pass", "6666");
        Assert.True(IsOK(Box));
    }

    #endregion

    #region 地址、门店、图片、称重

    [Fact]
    public void AddresInputBoxReturnsChosenAddressWithHouse()
    {
        AddresInputBox Box = Open(new AddresInputBox("121.52,31.23"));
        // A keyword with no match leaves nothing chosen, so OnConfirm returns false.
        Enter(View(Box), "Keyword", "火星");
        Assert.False((bool)Call(Box, "OnConfirm"));
        Enter(View(Box), "Keyword", "阳光");
        // Chooses item L002 by slot, as a click would.
        Call(Box, "OnItem", "Item", new HtmlEventArgs() { Slot = "L002" });
        View(Box).Controls.Find("House", true).First().Text = "3号楼502";
        Assert.True((bool)Call(Box, "OnConfirm"));
        Assert.Equal("阳光大厦", Box.GetAddress().Name);
        Assert.Equal("3号楼502", Box.GetAddress().House);
        // Opening with the returned address edits it, and here only the house number changes.
        AddresInputBox Edit = Open(new AddresInputBox("121.52,31.23", Box.GetAddress()));
        View(Edit).Controls.Find("House", true).First().Text = "5号楼101";
        Assert.True((bool)Call(Edit, "OnConfirm"));
        Assert.Equal("5号楼101", Edit.GetAddress().House);
    }

    [Fact]
    public void ShopSelectBoxPicksShopOfArea()
    {
        ShopSelectBox Box = Open(new ShopSelectBox());
        // The box holds several HtmlContentControls, and the shop list is the only one with a
        // ShopItem element.
        HtmlContentControl Shops = All<HtmlContentControl>(View(Box)).Single(s => s.FindElementById("ShopItem") != null);
        Assert.Equal("1001", Shops.FindElementById("ShopItem").Slot);
        // Area 02 limits the list to its shops, so the first is 1002.
        Call(Box, "OnAreaClick", new smap("AreaNo", "02"));
        Assert.Equal("1002", Shops.FindElementById("ShopItem").Slot);
        View(Box).Controls.Find("Filter", true).First().Text = "一店";
        // The slot is read after the filter text is set, and 1001 is the expected result.
        Call(Box, "OnShopClick", "ShopItem", new HtmlEventArgs() { Slot = Shops.FindElementById("ShopItem").Slot });
        Assert.True(IsOK(Box));
        Assert.Equal("1001", Box.GetSelect());
    }

    [Fact]
    public void UploadedImageIsShownAgain()
    {
        string File = Path.Combine(Path.GetTempPath(), "frame-img.png");
        // The odd 7 by 5 size lets the later size check prove the same file came back.
        using (Bitmap Img = new Bitmap(7, 5)) Img.Save(File);
        ResourOprea Opera = new ResourOprea(Connect);
        // A path that does not exist fails to upload; no progress callback is given here.
        Assert.False(Opera.UploadFile("ImgWidget", new ResourMeta("none.png", File + ".none"), null));
        ResourMeta Resour = new ResourMeta("frame-img.png", File);
        long Done = 0;
        // The callback keeps the last offset, which must equal the file length once the upload
        // completes.
        Assert.True(Opera.UploadFile("ImgWidget", Resour, (Name, Offset, Length) => Done = Offset));
        Assert.Equal(new FileInfo(File).Length, Done);
        ImgHost Inter = new ImgHost() { Path = Resour.FilePath };
        ImgViewWidget Widget = new ImgViewWidget(new Page(), Inter);
        // UpImg loads the image into the host, and DelImg then clears the host's path to empty.
        Widget.UpImg();
        Assert.Equal(new Size(7, 5), Inter.Img.Size);
        Widget.DelImg();
        Assert.Equal("", Inter.Path);
    }

    /// <summary>
    /// Reads product 100005 from Dict_ProdInfo; GetTop takes the first row.
    /// </summary>
    private static ProdMeta Cake() => new ProdMeta(Rows("Dict_ProdInfo", new DBWhere("ProdNo", "100005")).GetTop());

    [Fact]
    public void WeighProdWidgetTakesScaleWeightLessPack()
    {
        Device("Scale.txt", "1.000");
        try
        {
            WeighQtyMeta Qty = new WeighProdWidget(new Host()).GetWeigh(Cake());
            // The scale reads 1.000 and the result is 0.95 to three places, so a pack of 0.05 is
            // taken off. It is recorded as box B1.
            Assert.Equal(0.95, Qty.Weigh, 3);
            Assert.Equal("B1", Qty.BoxList.Single().BoxNo);
        }
        finally
        {
            Device("Scale.txt", null);
        }
        // With the file removed no weight is read, and GetWeigh returns null.
        Assert.Null(new WeighProdWidget(new Host()).GetWeigh(Cake()));
    }

    [Fact]
    public void WeighProdBoxConfirmsStableWeight()
    {
        Device("Scale.txt", "0.500");
        try
        {
            // Weighs once through the widget before the box is opened.
            new WeighProdWidget(new Host()).GetWeigh(Cake());
            WeighProdBox Box = Open(new WeighProdBox(Cake()));
            // The private timer handler runs four times over an unchanged reading. This lets the
            // box treat the weight as stable and confirm it: 0.500 less the 0.05 pack gives 0.45.
            for (int i = 0; i < 4; i++) Call(Box, "OnTimeTick", null, EventArgs.Empty);
            Assert.True(IsOK(Box));
            Assert.Equal(0.45, Box.GetWeigh(), 3);
        }
        finally
        {
            Device("Scale.txt", null);
        }
    }

    #endregion
}
