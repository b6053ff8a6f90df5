/*
 * Tests for creating stock movement documents through the MoveOrderNew page. Each test opens the
 * page in a ManageView, clicks type and parameter elements, presses Next and Save in the footer,
 * and reads results from the database or from the page's private entities. Cleanup runs in both
 * the constructor and Dispose. It clears shop 1001's documents and resets two role items and
 * business type 0001, so every test starts from and leaves the same state. Standard error goes to
 * a StringWriter so that messages the page writes can be asserted. Dispose points it back at the
 * console.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DaltaTorMove;
using DevExpress.XtraEditors;
using ModuBase;
using ModuClientView;
using ModuClientViewMove;
using ModuConfig;
using ModuHandleBase;
using ModuHandleMove;
using NorleZo;
using TorteRia;
using Xunit;
using static TestUtil;

// 出入库新开单据（009）：经页面点选单据类型、参数，下一步打开单据编辑页并保存；种子有二店配送给一店的 MOVE0001
[Collection("TorteRia")]
public class MoveTests : IDisposable
{
    /// <summary>
    /// Init is run again after role or business changes, so a new sign-in picks them up.
    /// </summary>
    private readonly ManageView m_Manage = new ManageView();
    private readonly StringWriter m_Err = new StringWriter();

    public MoveTests()
    {
        // Cleans up first, so rows left by an earlier failed run do not affect this test.
        Dispose();
        m_Manage.Init(new Form(), SignIn());
        Console.SetError(m_Err);
    }

    public void Dispose()
    {
        DBSql Sql = new DBSql();
        // Detail rows go first, through a subquery on the master rows, which would no longer match
        // once the masters are deleted.
        Sql.Add("DELETE FROM Move_OrderDetail WHERE SID IN (SELECT SID FROM Move_OrderMaster WHERE ShopNo = '1001')", null);
        Sql.AddDel("Move_OrderMaster", new DBWhere("ShopNo", "1001"));
        // Empties both role items, so the full type list 0 to 5 shows, as
        // MoveTypesFollowBusinessAndRole expects at its start.
        Sql.AddUp("Syem_RoleItem", new smap("ItemValue", ""), new DBWhere("ItemKay", new vstring("MoveTypeInfo", "DepotRole")));
        Sql.AddUp("Syem_BusinInfo", new smap("BusinType", "3"), new DBWhere("BusinNo", "0001"));
        Exec(Sql);
        // Disposes leftover forms, including popups opened by Pick. It loops over a copy because
        // disposing changes OpenForms.
        foreach (Form Item in Application.OpenForms.Cast<Form>().ToArray()) Item.Dispose();
        // Restores a console stream with AutoFlush, so output is not held back in a buffer.
        Console.SetError(new StreamWriter(Console.OpenStandardError()) { AutoFlush = true });
    }

    #region 界面操作
    private MoveOrderNew Open(smap ProdList = null)
    {
        MoveOrderNew View = new MoveOrderNew();
        View.SetBundle(ProdList);
        m_Manage.SetMainPage(View);
        // Creates the view's control so its HTML controls exist before any click.
        View.GetShowView().CreateControl();
        return View;
    }

    private static HtmlContentControl Html(BaseView View, string Kay)
    {
        // The HtmlContentControl whose Tag is the view data for the given key is the one rendering
        // that section.
        HtmlViewData Data = Get<TouchSimpHandle>(View, "m_ViewFrom").GetHtmlView(Kay);
        return All<HtmlContentControl>(View.GetShowView()).First(s => s.Tag == Data);
    }

    private static void Click(BaseView View, string Kay, string Id, string Slot = null)
    {
        // The footer is found by control name HtmlListFoot rather than by key.
        HtmlContentControl Control = Kay == "Foot" ? All<HtmlContentControl>(View.GetShowView()).First(s => s.Name == "HtmlListFoot") : Html(View, Kay);
        // Without a slot the first element with the id is clicked; with a slot, the element with
        // that id and slot.
        Control.ClickElement(Slot == null ? Control.FindElementById(Id) : Control.FindElement(Id, Slot));
    }

    // 在最后打开的弹窗中点选
    private static void Pick(string Id, string Slot)
    {
        HtmlContentControl Html = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.OfType<HtmlContentControl>()).Last();
        Html.ClickElement(Html.FindElement(Id, Slot));
    }

    private static ParamEntityMeta Param(MoveOrderNew View) => Get<ParamHandle>(View, "m_Handle").GetParamEntity();

    private static string Types(MoveOrderNew View) => Get<TypeEntityMeta>(View, "m_TypeEntity").ItemList.Tovstring(s => s.Key).ToStr(",");

    private static DBSql RoleSql(string Kay, string Value)
    {
        DBSql Sql = new DBSql();
        // The caller runs this SQL and then signs in again.
        Sql.AddUp("Syem_RoleItem", new smap("ItemValue", Value), new DBWhere("ItemKay", Kay));
        return Sql;
    }

    private static string Keys(ParamEntityMeta Param, string Kay) => Param.FindField(Kay).Radio.Tovstring(s => s.Key).ToStr(",");
    #endregion

    // 配送：选业务类型带出本店仓库、入库门店与模板；缺入库仓库时下一步不开单，填齐后打开单据，商品为模板加带来的商品，保存读回
    [Fact]
    public void AllotDocumentOpensAndSavesWithItsLines()
    {
        // Carries product 100004 with 2 into the new document. No type is clicked, so the first
        // type, 0, is used.
        MoveOrderNew View = Open(new smap("100004", "2"));
        Click(View, "ParamView", "HandType", "01");
        Click(View, "ParamView", "OutDepNo", "100101");
        Click(View, "ParamView", "InShopNo");
        Pick("Item", "1002");
        Click(View, "ParamView", "ProdTempNo", "T01");
        // Next without an inbound depot keeps this view active and writes the error instead.
        Click(View, "Foot", "Button", "Next");
        Assert.Same(View, m_Manage.GetActivityView());
        Assert.Contains("请选择入库仓库！", m_Err.ToString());
        Click(View, "ParamView", "InDepNo", "100201");
        Click(View, "Foot", "Button", "Next");
        MoveOrderEdit Edit = Assert.IsType<MoveOrderEdit>(m_Manage.GetActivityView());
        Click(Edit, "Foot", "Button", "Save");
        smap Master = Rows("Move_OrderMaster", new DBWhere("ShopNo", "1001")).Single();
        Assert.Equal("0,01,1001,100101,1002,100201,T01", string.Join(",", new[] { "MoveType", "HandType", "OutShopNo", "OutDepNo", "InShopNo", "InDepNo", "ProdTempNo" }.Select(s => Master[s])));
        vmap Detail = Rows("Move_OrderDetail", new DBWhere("SID", Master["SID"]), "ProdNo");
        // Template products 100001 and 100002 come first, then the carried 100004. The amounts sum
        // to 120 + 42.5 + 44 = 206.5.
        Assert.Equal("100001,100002,100004", Detail.Tovstring("ProdNo").ToStr(","));
        Assert.Equal(120 + 42.5 + 44, Detail.GetSum("Amt"));
    }

    // 调拨入库：列出配送给本店的单据（含金额、出库门店），入库单的本店仓库为入库仓库，商品取自配送单；收过的不再列出
    [Fact]
    public void AllotInReceivesAssignedDocumentOnce()
    {
        MoveOrderNew View = Open();
        Click(View, "TypeView", "Type", "2");
        Click(View, "ParamView", "HandType", "01");
        // The only document assigned to this shop is offered with its number, detail sum and
        // outbound shop and depot.
        smap Assign = Param(View).FindField("RelateSID").Data.Single();
        Assert.Equal("YD0001,70,示例二店(二店仓库)", Assign["MoveNo"] + "," + Assign["DetailSum"] + "," + Assign["OutShopDep"]);
        Click(View, "ParamView", "RelateSID");
        Pick("Item", "MOVE0001");
        Click(View, "ParamView", "OutDepNo", "100101");
        Click(View, "Foot", "Button", "Next");
        MoveOrderEdit Edit = Assert.IsType<MoveOrderEdit>(m_Manage.GetActivityView());
        Click(Edit, "Foot", "Button", "Save");
        smap Master = Rows("Move_OrderMaster", new DBWhere("ShopNo", "1001")).Single();
        // The depot clicked under OutDepNo is saved as InDepNo, and OutDepNo is left empty.
        Assert.Equal("MOVE0001,1001,100101,", Master["RelateSID"] + "," + Master["InShopNo"] + "," + Master["InDepNo"] + "," + Master["OutDepNo"]);
        Assert.Equal("100001,100004", Rows("Move_OrderDetail", new DBWhere("SID", Master["SID"]), "ProdNo").Tovstring("ProdNo").ToStr(","));
        // Reopening the page must no longer offer MOVE0001, because it has been received.
        View = Open();
        Click(View, "TypeView", "Type", "2");
        Click(View, "ParamView", "HandType", "01");
        Assert.Empty(Param(View).FindField("RelateSID").Data);
    }

    // 单据类型：总部业务含配送，零售业务没有；角色参数 MoveTypeInfo 限定类型，参数随首个类型
    [Fact]
    public void MoveTypesFollowBusinessAndRole()
    {
        Assert.Equal("0,1,2,3,4,5", Types(Open()));
        DBSql Sql = new DBSql();
        // Business type 5 has no type 0, so of the role's 0,3,4 only 3 and 4 remain.
        Sql.AddUp("Syem_BusinInfo", new smap("BusinType", "5"), new DBWhere("BusinNo", "0001"));
        Exec(Sql);
        Exec(RoleSql("MoveTypeInfo", "0,3,4"));
        m_Manage.Init(new Form(), SignIn());
        MoveOrderNew View = Open();
        Assert.Equal("3,4", Types(View));
        // The parameter fields are those of type 3, the first type listed.
        Assert.Equal("HandType,InDepNo,ProdTempNo", Param(View).FieldList.Tovstring(s => s.Kay).ToStr(","));
    }

    // 业务类型按门店与仓库权限；领用入库的仓库、模板随业务类型；盘点只列可做、未完成的盘点单，仓库为其盘点的仓库
    [Fact]
    public void ParamFieldsFollowShopAndDepotRole()
    {
        MoveOrderNew View = Open();
        Click(View, "TypeView", "Type", "3");
        // Type 3 offers only business type 01. Choosing it narrows the inbound depot and template
        // to 100102 and T02.
        Assert.Equal("01", Keys(Param(View), "HandType"));
        Click(View, "ParamView", "HandType", "01");
        Assert.Equal("100102", Keys(Param(View), "InDepNo"));
        Assert.Equal("T02", Keys(Param(View), "ProdTempNo"));
        Click(View, "TypeView", "Type", "4");
        Assert.Equal("PD01", Keys(Param(View), "InvenNo"));
        Click(View, "ParamView", "HandType", "01");
        // Before a stocktake is chosen both depots are offered; choosing PD01 narrows them to its
        // depot, 100101.
        Assert.Equal("100101,100102", Keys(Param(View), "InDepNo"));
        Click(View, "ParamView", "InvenNo", "PD01");
        Assert.Equal("100101", Keys(Param(View), "InDepNo"));
        // With DepotRole limited to 100101, type 3 has no business type left, because its only
        // one, 01, uses depot 100102.
        Exec(RoleSql("DepotRole", "100101"));
        m_Manage.Init(new Form(), SignIn());
        View = Open();
        Click(View, "TypeView", "Type", "3");
        Assert.Equal("", Keys(Param(View), "HandType"));
    }

    // 模板可不选：参数齐全即开单；没有商品的单据不保存
    [Fact]
    public void DocumentWithoutLinesIsNotSaved()
    {
        MoveOrderNew View = Open();
        Click(View, "TypeView", "Type", "3");
        Click(View, "ParamView", "HandType", "01");
        // No template is chosen, and Next still opens the document.
        Click(View, "ParamView", "InDepNo", "100102");
        Click(View, "Foot", "Button", "Next");
        MoveOrderEdit Edit = Assert.IsType<MoveOrderEdit>(m_Manage.GetActivityView());
        // Saving with no lines writes the error, and no master row is created for shop 1001.
        Click(Edit, "Foot", "Button", "Save");
        Assert.Contains("单据没有商品！", m_Err.ToString());
        Assert.Empty(Rows("Move_OrderMaster", new DBWhere("ShopNo", "1001")));
    }
}
