/*
 * Checks that the main form builds its navigation from the business type and the signed-in user's
 * role, and that each menu item opens a view. GetNav reads the form's navigation pages into a map
 * from page name to the second-level accordion items, and GetText flattens a page's items into a
 * comparable string. One test clicks every item on three pages and checks the opened tabs. The
 * role test first rewrites a user, a role and its single function key in the test database, then
 * signs in as that user.
 */
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars.Navigation;
using ModuBase;
using ModuBusin;
using ModuData;
using ModuHandleBase;
using ModuServiceHtmlMain;
using ModuServiceView;
using Xunit;
using static TestUtil;

// 后台启动：主窗体按业务类型建导航，菜单项打开视图（torteria_test 库）
[Collection("TorteRia")]
public class ServiceMainTests
{
    // 导航页键 → 页内菜单项
    private static map<string, vector<AccordionControlElement>> GetNav(FormMain Form)
    {
        map<string, vector<AccordionControlElement>> Nav = new map<string, vector<AccordionControlElement>>();
        foreach (NavigationPage Page in Form.m_NavPane.Pages)
        {
            vector<AccordionControlElement> Items = new vector<AccordionControlElement>();
            foreach (AccordionControl Ctrl in Page.Controls.OfType<AccordionControl>())
            {
                // Top-level elements of each accordion are treated as groups; only their children
                // are collected, so group headers never appear in a page's item list.
                foreach (AccordionControlElement Group in Ctrl.Elements) Items.AddRange(Group.Elements);
            }
            Nav.Add(Page.Name, Items);
        }
        return Nav;
    }

    private static string GetText(vector<AccordionControlElement> Items)
    {
        // Texts are trimmed before joining, so padding in menu captions does not affect the
        // expected strings.
        return string.Join(",", Items.Select(s => s.Text.Trim()));
    }

    [Fact]
    public void CorpNavOpensEveryPurcAnalyChartView()
    {
        ConnectManag User = SignIn();
        FormMain Form = new FormMain(BusinOpera.GetBusinType(User.GetBusinNo()), User);
        map<string, vector<AccordionControlElement>> Nav = GetNav(Form);

        // Key order follows the order in which the pages were added, so this also pins the order
        // of the navigation pages.
        Assert.Equal("Search,Dict,Disc,Card,Ticket,Shop,Need,Chie,Purc,Make,Depot,Track,Analy,Fina,Report,Chart,Syem", string.Join(",", Nav.each().Select(s => s.Key)));
        Assert.Equal("供应商类别,供应商设置,厂家类别,厂家设置,新开计划,计划管理,订单管理,到货管理,退货管理,付款账号,付款管理", GetText(Nav["Purc"]));
        Assert.Equal("费用类别,费用项目,填报方案,填报管理,填报统计,考核管理,考核查询,短信充值,短信发送,发送记录", GetText(Nav["Analy"]));
        Assert.StartsWith("类别管理,分析报表", GetText(Nav["Chart"]));

        foreach (string Kay in new[] { "Purc", "Analy", "Chart" })
        {
            foreach (AccordionControlElement Item in Nav[Kay].each())
            {
                Item.PerformClick();
                BaseMenu.MenuMeta Menu = (BaseMenu.MenuMeta)Item.Tag;
                // The check assumes that the clicked item's view is the first control of the
                // selected tab.
                Control View = Form.m_ViewTabs.SelectedTab.Controls[0];
                // Menus without a declared view type skip the type check but must still show some
                // controls.
                if (Menu.View != null) Assert.IsType(Menu.View, View);
                Assert.True(View.Controls.Count > 0, Menu.Name + " 没有界面");
            }
        }
        // One tab per item is expected, so each click must open a new tab rather than reuse an
        // existing one.
        Assert.Equal(Nav["Purc"].size() + Nav["Analy"].size() + Nav["Chart"].size(), Form.m_ViewTabs.TabCount);
    }

    // 门店没有经营管理与数据分析；采购的分组都不在 IsHide 之列
    [Fact]
    public void DotNavLeavesOutAnalyAndChart()
    {
        FormMain Form = new FormMain(BusinType.Dot, SignIn());
        map<string, vector<AccordionControlElement>> Nav = GetNav(Form);
        Assert.Equal("Search,Dict,Disc,Card,Ticket,Shop,Need,Purc,Report,Syem", string.Join(",", Nav.each().Select(s => s.Key)));
        Assert.Equal(11, Nav["Purc"].size());
    }

    // 角色只有"付款管理"：同组的"付款账号"与其它各页的项都不出现
    [Fact]
    public void RoleWithoutFunLeavesItemOut()
    {
        // The rows are deleted before they are inserted, so the test can run again on the same
        // database.
        DBSql Sql = new DBSql();
        Sql.AddDel("Syem_UserInfo", new DBWhere("UserNo", "buyer"));
        Sql.AddDel("Syem_RoleInfo", new DBWhere("RoleNo", "T4"));
        Sql.AddDel("Syem_RoleFun", new DBWhere("RoleNo", "T4"));
        Sql.AddInsert("Syem_RoleInfo", new smap("RoleNo", "T4", "RoleName", "采购员", "IsAll", "0"));
        Sql.AddInsert("Syem_RoleFun", new smap("RoleNo", "T4", "FunKay", "ModuServiceViewPurc.PurcPayList"));
        // The password is stored as SignManag.GetHash("pw"), so signing in with "pw" below
        // matches.
        Sql.AddInsert("Syem_UserInfo", new smap("UserNo", "buyer", "UserName", "采购员", "Password", SignManag.GetHash("pw"), "RoleNo", "T4", "State", "1"));
        Exec(Sql);

        FormMain Form = new FormMain(BusinType.Corp, SignIn("buyer", "pw"));
        map<string, vector<AccordionControlElement>> Nav = GetNav(Form);
        Assert.Equal("付款管理", GetText(Nav["Purc"]));
        Assert.Empty(Nav["Analy"]);
        Assert.Empty(Nav["Chart"]);
    }
}
