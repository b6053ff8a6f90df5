using System;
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
using ModuBase;
using ModuClientView;
using ModuConfig;
using ModuHandleBase;
using ModuHandleBuy;
using ModuHandleCorp;
using ModuHandleDict;
using ModuHandlePay;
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
        Config.ShopNo = "1001";
        Config.UserNo = "admin";
        Config.Role = new RoleConfig(new smap("DiscountUse", "1"));
        Config.ShiftSID = new ShiftBuyOpera(Connect).OpenShift("1001", "admin");
        DBSql Sql = new DBSql();
        Sql.Add("DELETE FROM Syem_ShopConfig WHERE ShopNo = '1001' AND ConfigKay = 'SaleDepNo'", new smap());
        Sql.AddInsert("Syem_ShopConfig", new smap("ShopNo", "1001", "ConfigKay", "SaleDepNo", "ConfigValue", "100101"));
        Exec(Sql);
    }

    public void Dispose()
    {
        DBSql Sql = new DBSql();
        foreach (string Table in new[] { "Buy_PreDetail", "Buy_PrePay", "Buy_PreUserLog", "Buy_PreMaster", "Buy_SaleDetail", "Buy_SalePay", "Buy_SaleMaster" }) Sql.Add("DELETE FROM " + Table, new smap());
        Exec(Sql);
        foreach (Form Item in Application.OpenForms.Cast<Form>().ToArray()) Item.Dispose();
    }

    #region 界面操作
    private static T Open<T>() where T : ModuClientView.BaseView, new()
    {
        T View = new T();
        View.Init(null, Connect);
        View.GetShowView().CreateControl();
        View.OnShowView();
        return View;
    }

    private static Control Root(object View) => ((IFormShow)View).GetShowView();

    private static DxHtmlElement Find(HtmlContentControl Html, string Id, string Slot) => Slot == null ? Html.FindElementById(Id) : Html.FindElement(Id, Slot);

    // 界面中 id（与 slot）的元素所在的 Html 控件；页脚的按钮为 id Button、slot 按钮键
    private static HtmlContentControl Html(object View, string Id, string Slot = null) => new[] { Root(View) }.Concat(All<Control>(Root(View))).OfType<HtmlContentControl>().First(s => Find(s, Id, Slot) != null);

    private static void Click(object View, string Id, string Slot = null) => Html(View, Id, Slot).ClickElement(Find(Html(View, Id, Slot), Id, Slot));

    // 对话框窗体上的按钮（确定）
    private static void FormClick(BaseHtmlView View, string Id)
    {
        HtmlContentControl Frame = Get<Form>(Get<object>(View, "m_HtmlControl"), "m_Form").Controls.OfType<HtmlContentControl>().First();
        Frame.ClickElement(Frame.FindElementById(Id));
    }

    private static void Enter(object View, string Name, string Text)
    {
        Control Edit = Root(View).Controls.Find(Name, true).First();
        Edit.Text = Text;
        Call(Edit, "OnKeyDown", new KeyEventArgs(Keys.Return));
    }

    // Obj 的私有方法作委托（对话框的回调）
    private static T Callback<T>(object Obj, string Name, params Type[] Args) where T : Delegate
    {
        MethodInfo Method = Obj.GetType().GetMethod(Name, BindingFlags.Instance | BindingFlags.NonPublic, null, Args, null);
        return (T)Delegate.CreateDelegate(typeof(T), Obj, Method);
    }

    // 点列表第 Row 行
    private static void Select(TouchSimpHandle Page, string Name, int Row)
    {
        HtmlListData List = Page.GetHtmlList(Name);
        List.SetSelected(Row);
        Call(List, "OnGridItemCellClick", null, null);
    }

    private static string Said(Action Call)
    {
        TextWriter Err = Console.Error;
        StringWriter Text = new StringWriter();
        Console.SetError(Text);
        try { Call(); } finally { Console.SetError(Err); }
        return Text.ToString().Trim();
    }

    private static smap Pre() => Rows("Buy_PreMaster", null).Single();
    #endregion

    // 购物车两样商品预订：填顾客后付定金 10 元，存下预订单；预订提货列出该单，提货时付余款，再提货被拒
    [Fact]
    public void PreOrderWithDepositIsListedAndPickedUpOnce()
    {
        SaleBuyView Sale = Open<SaleBuyView>();
        ProdBuyList Cart = Get<ProdBuyList>(Sale, "m_ProdList");
        ProdSearchOpera Search = new ProdSearchOpera(Connect, "1001", "Price");
        Cart.Add("100101", Search.FindProdInfo("100001"), 2);
        Cart.Add("100101", Search.FindProdInfo("100002"), 1);
        object Handle = Get<object>(Get<object>(Sale, "m_PayWidget"), "m_OrderHandle");
        PreInfoView Info = new PreInfoView(Cart, Callback<PreInfoView.DelegatePayCall>(Handle, "OnPrePay", typeof(PreUserMeta)));
        Info.ShowDialog(Sale);
        Root(Info).Controls.Find("UserName", true).First().Text = "李四";
        Info.GetPreInfo().UserMobile = "13800000001";
        Click(Info, "Confirm");
        // 付定金（收银窗在付不足时问"要重新输入吗"，无用户时按"是"，故由测试交定金给确认的回调）
        PayList Deposit = new PayList();
        Deposit.AddOtherPay("0", "现金", 10, "", null);
        PayPreView.DelegateConfirmCall Save = Callback<PayPreView.DelegateConfirmCall>(Handle, "OnPreConfirm", typeof(PreInfoMeta), typeof(string).MakeByRefType());
        Assert.True(Save(new PreInfoMeta() { ProdList = Cart, PayList = Deposit, UserInfo = Info.GetPreInfo() }, out string Err), Err);
        smap Master = Pre();
        Assert.Equal("李四|13800000001|32.50|10.00|0", Master["UserName"] + "|" + Master["UserMobile"] + "|" + Master["Consume"] + "|" + Master["PrePayAmt"] + "|" + Master["State"]);

        PreOrderView Order = Open<PreOrderView>();
        TouchSimpHandle Page = Get<TouchSimpHandle>(Order, "m_ViewFrom");
        Assert.Equal(Master["SID"], Page.GetHtmlList("OrderList").GetData().Tovstring("SID").ToStr(","));
        Select(Page, "OrderList", 0);
        Click(Order, "Button", "PreFin");
        PreFinView Fin = new PreFinView(Master["SID"]);
        Fin.ShowDialog(Order);
        FormClick(Fin, "Confirm");
        PayOtherView Other = new PayOtherView(Callback<PayOtherView.DelegateConfirmCall>(Fin, "OnPayConfirm", typeof(PayList), typeof(object), typeof(string).MakeByRefType()), 32.5, 22.5, ExchType.Fin);
        Other.ShowDialog(Order);
        Enter(Other, "PayEnter", "22.5");
        Enter(Other, "PayEnter", "");
        Master = Pre();
        Assert.Equal("5|22.50", Master["State"] + "|" + Master["FinPayAmt"]);
        Assert.Equal("0:10.00,0:22.50", string.Join(",", Rows("Buy_PrePay", null, "PID").Select(s => s["PayNo"] + ":" + s["PayAmt"])));
        PreFinView Again = new PreFinView(Master["SID"]);
        Again.ShowDialog(Order);
        Assert.Equal("单据已提货或作废！", Said(() => FormClick(Again, "Confirm")));
    }
}
