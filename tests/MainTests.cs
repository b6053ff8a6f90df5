/*
 * Tests for the front main window: the startup page, menus by role and notice delivery, all
 * against the shared TorteRia database. Rows a test inserts use role MT, user mt or notice title
 * MT. Dispose deletes them after every test, because xUnit creates and disposes one instance per
 * test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DaltaTorMain;
using DaltaTorMain.Menu;
using ModuBase;
using ModuClientView;
using ModuConfig;
using ModuData;
using ModuHandleBase;
using ModuHandleCorp;
using ModuNotice;
using Xunit;
using static TestUtil;

// 前台主窗体（008）：启动、菜单按角色、通知
[Collection("TorteRia")]
public class MainTests : IDisposable
{
    public void Dispose()
    {
        DBSql Sql = new DBSql();
        Sql.AddDel("Syem_RoleInfo", new DBWhere("RoleNo", "MT"));
        Sql.AddDel("Syem_RoleFun", new DBWhere("RoleNo", "MT"));
        Sql.AddDel("Syem_UserInfo", new DBWhere("UserNo", "mt"));
        Sql.AddDel("Note_Notice", new DBWhere("Title", "MT"));
        Exec(Sql);
    }

    // 如启动：签到、开班，主窗体载入后主页面是设备配置 SaleModu 0 的收银页
    [Fact]
    public void StartOpensSaleScreenForSaleModuZero()
    {
        ConnectManag Connect = SignIn();
        // Opens a shift and stores its SID in the global Config before the form is built.
        Config.ShiftSID = new ShiftBuyOpera(Connect).OpenShift(Config.ShopNo, Config.UserNo);
        using (FormMain Form = new FormMain(Connect, UserModuType.Buy))
        {
            // Invokes the private Load handler directly, so the form loads without being shown.
            Form.GetType().GetMethod("FormMain_Load", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Form, new object[] { Form, EventArgs.Empty });
            BaseView Home = Get<ManageView>(Form, "m_ManageView").GetActivityView();
            Assert.Equal("SaleBuyView", Home.GetType().Name);
            Assert.Contains("#Pack", Get<NorleZo.TouchSimpHtml>(Home, "m_ViewFrom").GetFieldSource("CateList").Tovstring("CateNo"));   // 显示时载入分类
        }
    }

    // 门店用户的菜单：只列角色有权的菜单组与菜单项；按页面名找得到页面
    [Fact]
    public void MenuFollowsRole()
    {
        DBSql Sql = new DBSql();
        Sql.AddInsert("Syem_RoleInfo", new smap("RoleNo", "MT", "RoleName", "收银", "IsAll", "0"));
        // Role MT is not all-access (IsAll 0) and is granted three function keys, from the card,
        // chie and move modules.
        foreach (string Kay in new[] { "ModuClientViewCard.CardListQuery", "ModuClientViewChie.ChieInfoView", "ModuClientViewMove.MoveOrderNew" })
        {
            Sql.AddInsert("Syem_RoleFun", new smap("RoleNo", "MT", "FunKay", Kay));
        }
        // The stored password is the hash of mt, so signing in as mt with mt succeeds.
        Sql.AddInsert("Syem_UserInfo", new smap("UserNo", "mt", "UserName", "收银员", "Password", SignManag.GetHash("mt"), "RoleNo", "MT", "State", "1"));
        Exec(Sql);

        NavMenuHandle Handle = new NavMenuHandle(SignIn("mt", "mt"), UserModuType.ShopUser);
        // The menu holds exactly the groups that contain a granted key, in this order.
        Assert.Equal("Card,Chie,Move", Handle.GetMainData().GroupList.Tovstring(s => s.ID).ToStr(","));
        Assert.Equal("ModuClientViewCard.CardListQuery", Handle.GetSubData("Card").SelectMany(s => s.MenuList).Select(s => s.ID).Single());
        Assert.Equal("CardListQuery", Handle.GetMenuItem("ModuClientViewCard.CardListQuery").GetType().Name);
        // FindMenuItem finds a page by its type name even though RareShiftView is not among the
        // role's keys.
        Assert.Equal("RareShiftView", Handle.FindMenuItem("RareShiftView").GetType().Name);
    }

    // 通知：绑定后本店与全部门店的新通知各交一次，他店的不交
    [Fact]
    public void NoticeDeliversEachNewNoticeOfTheShop()
    {
        List<string> Got = new List<string>();
        NoticeMsg.BindNotice(s => Got.Add(s.Content));
        DBSql Sql = new DBSql();
        // Inserts three notices: one for shop 1001, one with an empty shop that stands for all
        // shops, and one for shop 1002.
        foreach (string Shop in new[] { "1001", "", "1002" })
        {
            Sql.AddInsert("Note_Notice", new smap("ShopNo", Shop, "Title", "MT", "Content", "店" + Shop, "CreateTime", sys.GetTime()));
        }
        Exec(Sql);
        MethodInfo Receive = typeof(NoticeMsg).GetMethod("Receive", BindingFlags.Static | BindingFlags.NonPublic);
        // Runs the private Receive twice. The second run must add nothing, so each notice arrives
        // once.
        Receive.Invoke(null, null);
        Receive.Invoke(null, null);
        Assert.Equal("店1001,店", string.Join(",", Got));
    }
}
