/*
 * Checks the front-desk key-customer screens against seeded customers. One test searches, selects
 * a customer and follows its purchase records into the order list and back. The other test checks
 * which new orders are allowed or refused. Dispose removes the two config rows the second test
 * inserts, so neither limit stays set for later tests.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DaltaTorChie;
using DaltaTorChie.View;
using DevExpress.XtraEditors;
using ModuBase;
using ModuClientView;
using ModuClientViewChie;
using ModuControl;
using ModuHandleChie;
using NorleZo;
using Xunit;
using static TestUtil;

// 前台大客户（006）：种子数据 C001（本店，挂账 300-20-100、已付清 80、一张等待送货预订、余额 500）、C002（二店）
[Collection("TorteRia")]
public class ChieTests : IDisposable
{
    public void Dispose()
    {
        DBSql Sql = new DBSql();
        Sql.AddDel("Syem_ConfigInfo", new DBWhere("ConfigKay", "ChieBuyShopLimit"));
        Sql.AddDel("Syem_ShopConfig", new DBWhere("ConfigKay", "ChieDeliInput"));
        Exec(Sql);
    }

    // 查询客户、选中显示其欠款与待办，"购买记录"切换到该客户未付清的购买单
    [Fact]
    public void CustomerSearchShowsAccountAndOpensOrders()
    {
        ManageView Manage = new ManageView();
        Manage.Init(new Form(), Connect);
        Manage.SetMainPage(new ChieInfoView());
        BaseView View = Manage.GetActivityView();
        // Creating the control builds the show view, so its HTML head can be found and driven.
        View.GetShowView().CreateControl();
        TouchSimpHandle Handle = Get<TouchSimpHandle>(View, "m_ViewFrom");
        HtmlContentControl Head = All<HtmlContentControl>(View.GetShowView()).First(s => s.Name == "HtmlHead");
        Head.ShowEditor("Search");
        Head.ActiveEditor.Text = "示例";
        Head.PostEditor();
        // The search text is committed with PostEditor before the query button is clicked.
        Head.ClickElement(Head.FindElement("Button", "HeadQuery"));

        ListViewData List = Handle.GetListView("ChieList");
        Assert.Equal("C001,C002", List.GetData().Tovstring("ChieNo").ToStr(","));
        // The top row is C001. Its arrears are 300 - 20 - 100 = 180; the purchase of 80 that is
        // already paid is not counted.
        Assert.Equal(180, List.GetData().GetTop()["ArrearSum"].ToDouble());
        Assert.Equal(500, List.GetData().GetTop()["Balance"].ToDouble());
        List.SetRowFocused(List.FindRowData("ChieNo", "C001"));
        ChieEntityMeta Info = (ChieEntityMeta)((BindingSource)Handle.GetHtmlView("InfoView").GetDataSource()).DataSource;
        Assert.Equal("C001", Info.ChieNo);
        // DeliCount of 1 is the one booking waiting for delivery.
        Assert.Equal(1, Info.DeliCount);
        Assert.Equal("KH0001", Info.PayTop.GetTop().ExchNo);

        HtmlContentControl InfoView = All<HtmlContentControl>(View.GetShowView()).First(s => s.Tag == Handle.GetHtmlView("InfoView"));
        InfoView.ClickElement(InfoView.FindElement("NewOrder", "List"));
        BuyOrderList Orders = Assert.IsType<BuyOrderList>(Manage.GetActivityView());
        // Only the unpaid purchase KH0001 is listed; the paid one is left out.
        Assert.Equal("KH0001", Get<TouchSimpHandle>(Orders, "m_ViewFrom").GetListView("DataList").GetData().Tovstring("ExchNo").ToStr(","));
        Orders.BackView();
        // Going back restores the same customer view instance.
        Assert.Same(View, Manage.GetActivityView());
    }

    // 开单检查：他店客户受 ChieBuyShopLimit 限制；配送单只在人工开单的门店可开
    [Fact]
    public void NewOrderChecksShopLimitAndDeliInput()
    {
        ChieInfoHandle Handle = new ChieInfoHandle(Connect);
        string Err;
        // With no ChieBuyShopLimit set, a customer of another shop can still open a card order.
        Assert.True(Handle.VerifNewOrder(Handle.GetChieInfo("C002"), "Card", out Err));
        DBSql Sql = new DBSql();
        // The value lists Card and Deli, and after it is set the card order for C002 is refused.
        Sql.AddInsert("Syem_ConfigInfo", new smap("ConfigKay", "ChieBuyShopLimit", "ConfigValue", "Card,Deli"));
        Exec(Sql);
        Assert.False(Handle.VerifNewOrder(Handle.GetChieInfo("C002"), "Card", out Err));
        Assert.Equal("客户所属门店 不是本店,无法开单！", Err);
        // C001 belongs to this shop, so the shop limit does not stop its delivery order.
        Assert.True(Handle.VerifNewOrder(Handle.GetChieInfo("C001"), "Deli", out Err));
        Sql = new DBSql();
        Sql.AddInsert("Syem_ShopConfig", new smap("ShopNo", "1001", "ConfigKay", "ChieDeliInput", "ConfigValue", "1"));
        Exec(Sql);
        // ChieDeliInput set for shop 1001 now refuses a manual delivery order, even for that
        // shop's own customer.
        Assert.False(Handle.VerifNewOrder(Handle.GetChieInfo("C001"), "Deli", out Err));
        Assert.Equal("后台限制,无法手动开单！", Err);
    }
}
