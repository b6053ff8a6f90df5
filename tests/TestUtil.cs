/*
 * Shared helpers for the tests: one connection to torteria_test, reflection access to private
 * fields and methods, recursive control search, and clicks on grid rows, toolbar items and HTML
 * elements. Tests pass the shared Connect to views and run SQL through Exec and Rows, so every
 * test works on the same database.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Utils.Html;
using DevExpress.XtraGrid;
using ModuBase;
using ModuConfig;
using ModuData;
using ModuHandleBase;
using ModuServiceView;
using ModuViewForm;
using TorteRia;
using Xunit;

// 测试公用：.ci/run 新建的 torteria_test 库，界面的查找与点击，对话框、视图的私有成员（对话框在测试中不弹出）
static class TestUtil
{
    public static readonly ConnectManag Connect;

    /// <summary>
    /// Runs once before any member is used. Config is loaded and DBName switched to the test
    /// database before the shared connection is created.
    /// </summary>
    static TestUtil()
    {
        Config.Load(null);
        Config.DBName = "torteria_test";
        Connect = new ConnectManag();
    }

    // 签到，缺省为 Config.ini 的 [Sign] 用户
    public static ConnectManag SignIn(string UserNo = null, string Password = null)
    {
        ConnectManag Result = new ConnectManag();
        string Err;
        // Missing arguments fall back to Config. A failed sign-in fails the test with the error
        // text.
        Assert.True(new SignManag(Result).SignIn(UserNo ?? Config.UserNo, Password ?? Config.UserPass, out Err), Err);
        return Result;
    }

    public static T Get<T>(object Obj, string Name)
    {
        // Walks up the base types until one declares the field, so private fields of base classes
        // can be read.
        Type Type = Obj.GetType();
        while (Type.GetField(Name, BindingFlags.Instance | BindingFlags.NonPublic) == null) Type = Type.BaseType;
        return (T)Type.GetField(Name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Obj);
    }

    public static object Call(object Obj, string Name, params object[] Args)
    {
        return Obj.GetType().GetMethod(Name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Obj, Args);
    }

    public static IEnumerable<T> All<T>(Control Root) where T : Control
    {
        // Each child is yielded before its own descendants, so matches come in depth-first tree
        // order.
        foreach (Control Item in Root.Controls)
        {
            if (Item is T) yield return (T)Item;
            foreach (T Sub in All<T>(Item)) yield return Sub;
        }
    }

    // 点表格第 Row 行：Id 非空时点行中该 id、slot 的元素，否则点行（交给绑定该表的列表）
    public static void ClickRow(GridControl Grid, int Row, string Id = null, string Slot = null)
    {
        object View = Grid.MainView;
        if (Id == null)
        {
            // Without an id, the target of the grid view's Click handler is taken as the list
            // bound to the grid, and its row click handler is run.
            HtmlListData List = (HtmlListData)Get<EventHandler>(View, "Click").Target;
            List.SetSelected(Row);
            Call(List, "OnGridItemCellClick", null, null);
            return;
        }
        Call(View, "HitRow", Point.Empty);
        // Takes the first laid-out element in the row's document with the matching id and slot,
        // then clicks 2 pixels inside its top-left corner.
        Rectangle Bounds = Find(Get<DxHtmlElement[]>(View, "m_Docs")[Row], s => s.Id == Id && (Slot == null || s.Slot == Slot) && !s.AbsoluteBounds.IsEmpty).AbsoluteBounds;
        Call(View, "ClickAt", new Point(Bounds.X + 2, Bounds.Y + 2));
    }

    public static DxHtmlElement Find(DxHtmlElement Element, Func<DxHtmlElement, bool> Match)
    {
        // Searches pre-order: first the element itself, then its children in order.
        if (Match(Element)) return Element;
        return Get<List<DxHtmlElement>>(Element, "m_Children").Select(s => Find(s, Match)).FirstOrDefault(s => s != null);
    }

    // 点工具栏的菜单项（含下拉项）
    public static void Click(Control Root, string Text)
    {
        foreach (ToolStrip Tool in All<ToolStrip>(Root))
        {
            foreach (ToolStripItem Item in Tool.Items)
            {
                // A top-level item wins over a drop-down item with the same text, and only one
                // drop-down level is searched.
                ToolStripItem Pick = Item.Text == Text ? Item : (Item as ToolStripDropDownItem)?.DropDownItems.Cast<ToolStripItem>().FirstOrDefault(s => s.Text == Text);
                if (Pick == null) continue;
                Pick.PerformClick();
                return;
            }
        }
        throw new ArgumentException("没有菜单项 " + Text);
    }

    // 按查询栏的"查询"
    public static void Query(Control Root)
    {
        All<Button>(Root).Single(s => s.Text == "查询").PerformClick();
    }

    // 模态对话框弹出后在其中操作（对话框要有可见窗体才模态弹出）
    public static void OnModal(Action<Form> Call)
    {
        EventHandler Idle = null;
        Idle = (o, e) =>
        {
            // The handler fires on every idle until a modal form exists. It unsubscribes before
            // acting so the action runs only once.
            Form Box = Application.OpenForms.Cast<Form>().LastOrDefault(s => s.Modal);
            if (Box == null) return;
            Application.Idle -= Idle;
            Call(Box);
        };
        Application.Idle += Idle;
    }

    // 建好视图（如菜单项打开时）
    public static T Open<T>() where T : BaseView, new()
    {
        T View = new T() { m_Connect = Connect };
        View.Show();
        return View;
    }

    // 对话框：建好界面（无用户时不弹出），填值后按确定
    public static bool Confirm(BaseBox Box, BaseView Owner, smap Data)
    {
        // Show builds the box's editing form; the data is set on it, and the result of Confirm is
        // returned.
        Box.Show(Owner);
        FormSimpEdit Form = Get<FormSimpEdit>(Box, "m_ViewFrom");
        Form.SetData(Data);
        return Form.Confirm();
    }

    // 以分号分开的多条语句
    public static DBSql Sql(string Text)
    {
        DBSql Sql = new DBSql();
        foreach (string Item in Text.Split(';')) Sql.Add(Item, null);
        return Sql;
    }

    public static void Exec(DBSql Sql)
    {
        // A failed batch fails the test.
        Assert.True(Connect.GetServerDB().ExecyteSQL(Sql, true));
    }

    public static vmap Rows(string Table, DBWhere Where, string Order = null)
    {
        return Connect.GetServerDB().GetSqlTable(Table, Where, Order);
    }
}
