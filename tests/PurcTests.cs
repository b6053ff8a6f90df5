/*
 * Runs the purchasing screens and document classes end to end against a test database, calling
 * menu, button and confirm handlers the way the program does and then checking the stored rows.
 * Views are opened into one shared TabControl. Click, Call and Get drive a view's buttons, private
 * handlers and named fields. NewOrder and Arrive build shared starting states: an audited plan's
 * order for shop 1002 and supplier S001, and that order fully received into depot 100201. The
 * later tests then move stock, arrears and order states from that point. Tests compare before and
 * after values rather than fixed totals, so leftovers from earlier tests do not break them.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ModuBase;
using ModuControl;
using ModuHandleBase;
using ModuHandlePurc;
using ModuServiceControl;
using ModuServiceView;
using ModuServiceViewPurc;
using ModuViewBind;
using ModuViewForm;
using Xunit;
using static TestUtil;

// 采购（015）各项作业，在 .ci/run 新建的 torteria_test 库上，经各自的界面或单据类（如程序那样调用菜单、按钮的处理）
public class PurcTests
{
    /// <summary>
    /// Host for every view this instance opens. xUnit makes a new instance for each test, so each
    /// test starts with an empty tab list, and Last only sees views opened by that test.
    /// </summary>
    private TabControl m_Tabs = new TabControl();

    #region 界面操作
    // 如主窗体在页签中打开视图
    private T Open<T>(T View) where T : BaseView
    {
        // Open attaches the view to the database connection and this tab control. CreateControl
        // then builds its child controls before the test reaches into them.
        View.Open(Connect, m_Tabs);
        View.CreateControl();
        return View;
    }

    // 视图用 ShowForm 打开的最后一个视图
    private T Last<T>() where T : BaseView
    {
        // Takes the newest tab page and casts its first control, so it must be called right after
        // the action that opened the view. With no tab pages the index is -1 and this throws.
        T View = (T)m_Tabs.TabPages[m_Tabs.TabPages.Count - 1].Controls[0];
        View.CreateControl();
        return View;
    }

    // 选中表格中 Kay 列为 Value 的行
    private static void Select(ListViewData List, string Kay, string Value)
    {
        List.SetRowFocused(List.FindRowData(Kay, Value));
    }

    // 勾选表格中 Kay 列为 Value 的行
    private static void Check(ListViewData List, string Kay, string Value)
    {
        // Ticks the "#Check" cell on the grid row whose index FindRowData returns. This uses the
        // first DataGridView inside the list's control.
        All<DataGridView>(List.GetControl()).First().Rows[List.FindRowData(Kay, Value)].Cells["#Check"].Value = true;
    }

    // 表格第 Row 行标题为 Title 的列显示的值
    private static string Cell(ListViewData List, int Row, string Title)
    {
        DataGridView Grid = All<DataGridView>(List.GetControl()).First();
        // Finds the column by its visible header text, not its data key, so it checks what the
        // user sees. First throws if no header matches, and Convert.ToString turns a null cell
        // into an empty string.
        return Convert.ToString(Grid.Rows[Row].Cells[Grid.Columns.Cast<DataGridViewColumn>().First(s => s.HeaderText == Title).Index].Value);
    }

    // 单据列表按单号查询（填查询栏的单号，如查询按钮重读），返回列表
    private static ListViewData QueryNo(OrderListView List, string No)
    {
        // The query panel is read from the list's m_QueryView field, and its first TextBox is
        // taken as the document-number box.
        Control Panel = Get<QueryViewBind>(List, "m_QueryView").GetControl();
        All<TextBox>(Panel).First().Text = No;
        // UpData rereads the list with the typed number as the filter, as the query button would.
        Call(List, "UpData");
        return All<FormSimpList>(List).First().GetListView();
    }

    /// <summary>
    /// Returns the first row of Table where Kay equals Value. The delete test expects null when
    /// nothing matches.
    /// </summary>
    private smap Row(string Table, string Kay, string Value)
    {
        return Rows(Table, new DBWhere(Kay, Value)).GetTop();
    }
    #endregion

    [Fact]
    public void SuppCateTreeAddRenameDelete()
    {
        SuppCateView View = Open(new SuppCateView());
        FormViewTree Form = All<FormViewTree>(View).First();
        Click(View, "新增");
        Form.GetLayoutBind().SetData(new smap("PareNo", "01", "CateNo", "T1", "CateName", "冷链供应商"));
        Click(View, "保存");
        Assert.Equal("冷链供应商", Row("Purc_SuppCate", "CateNo", "T1")["CateName"]);
        Assert.Equal("01", Row("Purc_SuppCate", "CateNo", "T1")["PareNo"]);

        // The row stays loaded after the save, so changing one field and saving again updates T1
        // instead of adding a new row.
        Form.GetLayoutBind().SetFieldValue("CateName", "冷冻供应商");
        Click(View, "保存");
        Assert.Equal("冷冻供应商", Row("Purc_SuppCate", "CateNo", "T1")["CateName"]);

        TreeView Tree = All<TreeView>(Form).First();
        _ = Tree.Handle;   // 选中节点的事件须控件已建
        // Looks only at children of the root nodes, matching on the smap stored in each node's
        // Tag. First throws if T1 was not placed under a root.
        Tree.SelectedNode = Tree.Nodes.Cast<TreeNode>().SelectMany(s => s.Nodes.Cast<TreeNode>()).First(s => ((smap)s.Tag)["CateNo"] == "T1");
        Click(View, "删除");
        Assert.Null(Row("Purc_SuppCate", "CateNo", "T1"));
    }

    [Fact]
    public void SuppInfoSavesProductsImagesAndDisable()
    {
        SuppInfoView View = Open(new SuppInfoView());
        FormViewMultList Form = All<FormViewMultList>(View).First();
        Click(View, "新增");
        LayoutBind Bind = Form.GetLayoutBind();
        Bind.SetData(new smap("CateNo", "01", "SuppNo", "T2", "SuppName", "测试供应商", "Address", "花园路 1 号", "AccountPrivate", "6222 0001"));
        Bind.GetFieldListView("ProdList").SetData(new vmap() { new smap("ProdNo", "100002", "Price", "3.5", "MinNum", "10") });
        string File = Path.Combine(Path.GetTempPath(), "purc_t2.png");
        using (Bitmap Img = new Bitmap(8, 8)) Img.Save(File);
        Bind.GetFieldExplorerView("ImgList").Source.AddRowData(new ResourMeta("purc_t2.png", File).GetValue());
        Click(View, "保存");

        smap Info = Row("Purc_SuppInfo", "SuppNo", "T2");
        Assert.Equal("花园路 1 号", Info["Address"]);
        Assert.Equal("6222 0001", Info["AccountPrivate"]);
        PurcSuppOpera Opera = new PurcSuppOpera(Connect);
        Assert.Equal(3.5, Opera.GetProdSuppList("100002").First(s => s.SuppNo == "T2").Price);
        smap Resour = Row("Purc_SuppResour", "SuppNo", "T2");
        Assert.NotNull(new ResourOprea(Connect).GetThumbnailImage(new ResourMeta(Resour)));

        // 批量修改门店范围（SuppBatchBox 的确定）
        SuppBatchBox Box = new SuppBatchBox();
        Box.Show(View);
        Get<FormSimpEdit>(Box, "m_ViewFrom").SetData(new smap("SuppInfo", "T2", "IsShopInfo", "1", "ShopInfo", "1002"));
        Assert.True((bool)Call(Box, "OnConfirm"));
        Assert.DoesNotContain(Opera.GetSuppList("1001"), s => s.SuppNo == "T2");
        Assert.Contains(Opera.GetSuppList("1002"), s => s.SuppNo == "T2");

        // The list row must be focused again so the next save applies to T2 and not to a new
        // record.
        Select(Form.GetListView(), "SuppNo", "T2");
        Form.GetLayoutBind().SetFieldValue("Disable", "1");
        Click(View, "保存");
        // Once disabled, T2 drops out of the supplier list for product 100002 even though its
        // product row was saved earlier.
        Assert.DoesNotContain(Opera.GetProdSuppList("100002"), s => s.SuppNo == "T2");
    }

    [Fact]
    public void VenderInfoSavesProducts()
    {
        VenderInfoView View = Open(new VenderInfoView());
        Click(View, "新增");
        LayoutBind Bind = All<FormViewMultList>(View).First().GetLayoutBind();
        Bind.SetData(new smap("CateNo", "01", "VenderNo", "T3", "VenderName", "测试厂家", "Address", "工业路 2 号"));
        Bind.GetFieldListView("ProdList").SetData(new vmap() { new smap("ProdNo", "100002") });
        Click(View, "保存");

        Assert.Equal("工业路 2 号", Row("Purc_VenderInfo", "VenderNo", "T3")["Address"]);
        // Tosmap keys the list by VenderNo with VenderName as the value, so indexing by T3 gives
        // the name just saved.
        Assert.Equal("测试厂家", new PurcVenderOpera(Connect).GetProdVenderList("100002").Tosmap("VenderNo", "VenderName")["T3"]);
    }

    [Fact]
    public void BankTypeAddAndDisable()
    {
        BankTypeView View = Open(new BankTypeView());
        FormViewList Form = All<FormViewList>(View).First();
        Click(View, "新增");
        Form.GetLayoutBind().SetData(new smap("BankNo", "T4", "BankName", "测试账户"));
        Click(View, "保存");
        Assert.Equal("测试账户", new PurcBankOpera(Connect).GetBankMap()["T4"]);

        Form.GetLayoutBind().SetFieldValue("Disable", "1");
        Click(View, "保存");
        // A disabled bank type is left out of GetBankMap, so find reports no T4 key.
        Assert.False(new PurcBankOpera(Connect).GetBankMap().find("T4"));
    }

    [Fact]
    public void PlanImportsRequisitionAddsProductInquiresAndAuditMakesOrders()
    {
        PurcPlanEdit Edit = Open(new PurcPlanEdit());
        PurcPlanHandle Handle = Get<PurcPlanHandle>(Edit, "m_PlanHandle");
        ListViewData Prod = Get<FormSimpHandle>(Edit, "m_ViewFrom").GetListView("ProdList");

        // 导入单据：勾选今天审核的要货单，确定后如 OnImport 导入
        PurcImportView Import = new PurcImportView();
        Import.Show(Edit);
        // UpData fills the widget's requisition list; without it there is no NEED00000001 row to
        // tick.
        Call(Get<ImportNeedWidget>(Import, "m_NeedWidget"), "UpData");
        Check(Get<FormSimpEdit>(Import, "m_ViewFrom").GetListView("NeedList"), "SID", "NEED00000001");
        // OnConfirm only collects the choice. The next line imports it through the plan handle,
        // and UpViewData moves the handle's data into the grid.
        Assert.True((bool)Call(Import, "OnConfirm"));
        Handle.ImportData(Import.GetShopNo(), Import.GetSuppNo(), Import.GetMasterList());
        Call(Edit, "UpViewData");
        smap Line = Prod.GetRowData(Prod.FindRowData("ProdNo", "100001"));
        // Requisition 10 of 100001 becomes a purchase quantity of 10 with stock 0, and it is given
        // supplier S001 at price 6. Product 100004 is given S002.
        Assert.Equal(new[] { "10", "10", "0", "S001", "6" }, new[] { Line["NeedQty"], Line["PurcQty"], Line["StockQty"], Line["SuppNo"], Line["Price"] });
        Assert.Equal("S002", Prod.GetRowData(Prod.FindRowData("ProdNo", "100004"))["SuppNo"]);

        // 选供应商带出其进货价
        int Index = Prod.FindRowData("ProdNo", "100001");
        // Calls the grid's change handler with the SuppNo column, as editing the cell would. The
        // price is reread as 6, and PurcAmt = 6 × 10 = 60.
        Call(Edit, "OnListProdChanged", "SuppNo", Prod.GetRowData(Index), Index, Prod);
        Assert.Equal(new[] { "6", "60" }, new[] { Prod.GetRowData(Index, "Price"), Prod.GetRowData(Index, "PurcAmt") });

        // 添加商品：手动输入的采购数
        PurcImportAdd Add = new PurcImportAdd(Handle.GetMasterInfo().GetValue());
        Add.Show(Edit);
        ListViewData Manua = Get<FormSimpEdit>(Add, "m_ViewFrom").GetListView("ManuaProd");
        Manua.SetRowData(Manua.FindRowData("ProdNo", "100002"), "PlanQty", "3");
        Assert.True((bool)Call(Add, "OnConfirm"));
        // Only rows with a typed PlanQty are expected to be added. Here that is 100002 with 3,
        // priced at 4, so 3 × 4 = 12.
        Handle.AddManuaProd(Add.GetMasterList());
        Call(Edit, "UpViewData");
        Line = Prod.GetRowData(Prod.FindRowData("ProdNo", "100002"));
        Assert.Equal(new[] { "3", "4", "12" }, new[] { Line["PurcQty"], Line["Price"], Line["PurcAmt"] });

        Click(Edit, "保存");
        string SID = Handle.GetMasterInfo().SID;
        // Three detail lines: 100001 and 100004 from the import, and 100002 added by hand.
        Assert.Equal(3, Rows("Purc_PlanDetail", new DBWhere("SID", SID)).size());
        // Two source rows with SourType 0 and 1, one per way lines were entered in this test.
        Assert.Equal("0,1", Rows("Purc_PlanSource", new DBWhere("SID", SID), "SourType").Tovstring("SourType").ToStr(","));

        // 询价：选供应商带出其商品，填报价保存，询价记录可见
        PurcInquiryEdit Inquiry = Open(new PurcInquiryEdit(Handle.GetMasterInfo()));
        // OnSuppChanged with S001 loads that supplier's products into the quote grid before a new
        // price is typed.
        Call(Inquiry, "OnSuppChanged", null, "S001");
        ListViewData Quote = Get<FormSimpHandle>(Inquiry, "m_ViewFrom").GetListView("ProdList");
        Quote.SetRowData(Quote.FindRowData("ProdNo", "100002"), "NewPrice", "3.8");
        Click(Inquiry, "保存");
        PurcInquiryList Inquirys = Open(new PurcInquiryList(Handle.GetMasterInfo()));
        Assert.Equal("S001", All<FormSimpList>(Inquirys).First().GetListView().GetRowData(0, "SuppNo"));

        // 计划管理审核：每个供应商一张订单
        PurcPlanList List = Open(new PurcPlanList());
        Select(All<FormSimpList>(List).First().GetListView(), "SID", SID);
        // Auditing splits the plan by supplier, giving one order for S001 and one for S002.
        Click(List, "审核");
        vmap Order = Rows("Purc_OrderMaster", new DBWhere("PlanSID", SID), "SuppNo");
        Assert.Equal("S001,S002", Order.Tovstring("SuppNo").ToStr(","));
        Assert.Equal("100001:10,100002:3", Rows("Purc_OrderDetail", new DBWhere("SID", Order[0]["SID"]), "ProdNo").Select(s => s["ProdNo"] + ":" + s["PurcQty"].ToDouble()).Aggregate((a, b) => a + "," + b));
    }

    // 审核了的计划生成的订单：门店 1002，供应商 S001，100001×10@6、100003×4@8
    private PurcOrderMasterMeta NewOrder()
    {
        PurcPlanOrder Plan = new PurcPlanOrder(Connect);
        PurcPlanMasterMeta Master = Plan.NewMasterMeta();
        Master.ShopNo = "1002";
        PurcPlanDetailList Detail = new PurcPlanDetailList()
        {
            new PurcPlanDetailMeta() { ProdNo = "100001", SuppNo = "S001", Price = 6, PurcQty = 10, PurcAmt = 60 },
            new PurcPlanDetailMeta() { ProdNo = "100003", SuppNo = "S001", Price = 8, PurcQty = 4, PurcAmt = 32 },
        };
        string Err;
        // && means the audit only runs after a successful save. The audit is what creates the
        // supplier order read back below.
        Assert.True(Plan.SaveOrder(Master, new PurcPlanSourceList(), Detail) && Plan.AuditOrder(Master.SID, out Err));
        // The plan has one supplier, so one order is expected, and GetTop takes it. Amounts are 10
        // × 6 = 60 and 4 × 8 = 32, totalling 92 for 14 items.
        return new PurcSuppOrder(Connect).QueryOrderList(new DBWhere("PlanSID", Master.SID)).GetTop();
    }

    // 订单全数到货入 1002 的仓库并确认（到货编辑的保存、确认入库）
    private PurcArriveEdit Arrive(PurcOrderMasterMeta Order)
    {
        PurcArriveEdit Edit = Open(new PurcArriveEdit(Order));
        // Sets the depot 100201 through the menu bar; the return test shows saving needs a depot.
        // Stock reads the same depot.
        Get<MenuBind>(Edit, "m_MenuBind").SetMenuValue(new smap("DepNo", "100201"));
        Click(Edit, "保存");
        // The confirm step, not the save, is what these tests find raising stock and arrears.
        Click(Edit, "确认入库");
        return Edit;
    }

    private double Stock(string ProdNo)
    {
        // Returns the current stock of one product in depot 100201, so tests can compare before
        // and after values.
        return new StoreOprea(Connect).GetDepotStore("100201", new vstring(ProdNo))[ProdNo].ToDouble();
    }

    [Fact]
    public void OrderListDeliveryAndArrival()
    {
        PurcOrderMasterMeta Order = NewOrder();
        PurcOrderList List = Open(new PurcOrderList());
        Select(All<FormSimpList>(List).First().GetListView(), "SID", Order.SID);

        // 物流（PurcDeliveryEdit 的确定），再开时读出
        PurcDeliveryEdit Delivery = new PurcDeliveryEdit(Order);
        Delivery.Show(List);
        Get<FormSimpEdit>(Delivery, "m_ViewFrom").SetData(new smap("DeliveryCompany", "顺丰", "DeliveryNo", "SF001"));
        Assert.True((bool)Call(Delivery, "OnConfirm"));
        // A new dialog reads the delivery data again, which proves the first confirm stored it
        // rather than only keeping it in memory.
        Delivery = new PurcDeliveryEdit(Order);
        Delivery.Show(List);
        Assert.Equal("SF001", Get<FormSimpEdit>(Delivery, "m_ViewFrom").GetFieldValue("DeliveryNo"));
        Call(List, "UpData");   // 物流确定后列表重读

        // 到货：打开所选订单的到货编辑，列出订单的待到货数
        Click(List, "到货");
        // Click opens the arrival editor in a new tab, so Last picks it up, and its master data
        // must point back to the selected order.
        Assert.Equal(Order.SID, Get<PurcArriveHandle>(Last<PurcArriveEdit>(), "m_ArriveHandle").GetMasterInfo().OrderSID);
        ListViewData Prod = Get<FormSimpHandle>(Last<PurcArriveEdit>(), "m_ViewFrom").GetListView("ProdList");
        // Pending quantities equal the order lines, because nothing has arrived yet.
        Assert.Equal("100001:10,100003:4", Prod.GetData().Select(s => s["ProdNo"] + ":" + s["Qty"]).Aggregate((a, b) => a + "," + b));
    }

    [Fact]
    public void ArriveFromOrderSplitBatchConfirmRaisesStock()
    {
        PurcOrderMasterMeta Order = NewOrder();
        double Stock1 = Stock("100001"), Stock3 = Stock("100003");

        // 添加/选择单据：门店 1002 的订单及待到货数
        PurcArriveList List = Open(new PurcArriveList());
        PurcSuppSelectView Pick = new PurcSuppSelectView();
        Pick.Show(List);
        FormSimpEdit Form = Get<FormSimpEdit>(Pick, "m_ViewFrom");
        Form.SetData(new smap("ShopNo", "1002"));
        Call(Pick, "OnPurcQuery", "");
        ListViewData Orders = Form.GetListView("PurcList");
        // WaitArrive is the order's outstanding total: 10 + 4 = 14.
        Assert.Equal("14", Orders.GetRowData(Orders.FindRowData("SID", Order.SID), "WaitArrive"));
        Select(Orders, "SID", Order.SID);
        Assert.True((bool)Call(Pick, "OnConfirm"));
        PurcArriveEdit Edit = Open(new PurcArriveEdit(Pick.GetOrderInfo()));
        PurcArriveHandle Handle = Get<PurcArriveHandle>(Edit, "m_ArriveHandle");

        // 拆分 100001 的一行出 4 个，并录厂家批号（ProdVenderView 的确定）
        string PID = Handle.GetListProdData().First(s => s["ProdNo"] == "100001")["PID"];
        // Splits 4 off the 10-item line, leaving 6 in the original line and 4 in a new line, as
        // asserted at 305.
        Handle.SplitProd(PID, 4);
        ProdVenderView Vender = new ProdVenderView("100001");
        Vender.Show(Edit);
        Get<FormSimpEdit>(Vender, "m_ViewFrom").SetData(new smap("VenderNo", "V001", "MakeBatch", "20250101", "MakeTime", "2025-01-01", "ExpDay", "3"));
        Assert.True((bool)Call(Vender, "OnConfirm"));
        Handle.SetVenderInfo(PID, Vender.GetVenderInfo());
        Call(Edit, "UpViewData");
        Assert.Equal("6,4", Handle.GetListProdData().Where(s => s["ProdNo"] == "100001").Tovstring("Qty").ToStr(","));

        Get<MenuBind>(Edit, "m_MenuBind").SetMenuValue(new smap("DepNo", "100201"));
        Click(Edit, "保存");
        Click(Edit, "确认入库");
        // Splitting does not change the total: stock rises by the full 10 of 100001 and 4 of
        // 100003.
        Assert.Equal(new[] { Stock1 + 10, Stock3 + 4 }, new[] { Stock("100001"), Stock("100003") });
        Assert.Equal("0", new PurcQueryOrder(Connect).QueryWaitArrive(new vstring(Order.SID))[Order.SID]);
        // ArriveState 2 follows the order being fully received, with WaitArrive at 0.
        Assert.Equal("2", Row("Purc_OrderMaster", "SID", Order.SID)["ArriveState"]);
        PurcArriveHandle Read = new PurcArriveHandle(Connect);
        Read.ReadData(Handle.GetMasterInfo().SID);
        Assert.Equal("20250101", Read.GetVenderInfo(PID).MakeBatch);

        // 打印：整单，及按库位（L01 放 100001、100003）
        Select(QueryNo(List, Handle.GetMasterInfo().ExchNo), "SID", Handle.GetMasterInfo().SID);
        // The print source has three detail lines: the two split parts of 100001 plus 100003.
        Assert.Equal(3, ((IPrintReportData)List).GetSource().Detail.size());
        Assert.Equal("一号货架", new PurcArriveQuery(Connect).GetLocatReport(Handle.GetMasterInfo().SID, new vstring("L01")).Detail[0]["LocatName"]);

        // 再确认、再保存都不行
        string Err;
        // Once confirmed, both the confirm check and the edit check refuse the document.
        Assert.False(Handle.VerifConfirm(out Err));
        Assert.False(Handle.VerifOrder(out Err));
    }

    [Fact]
    public void ManualArrivalThenReturnFromItLowersStock()
    {
        double Before = Stock("100004");

        // 添加/手动录入：门店 1002、供应商 S002 的 100004×5（PurcImportProd 的确定）
        PurcArriveList List = Open(new PurcArriveList());
        PurcImportProd Import = new PurcImportProd();
        Import.Show(List);
        FormSimpEdit Form = Get<FormSimpEdit>(Import, "m_ViewFrom");
        Form.SetData(new smap("ShopNo", "1002", "SuppInfo", "S002"));
        Call(Import, "OnSuppChanged", null, "S002");
        ListViewData Manua = Form.GetListView("ManuaProd");
        Manua.SetRowData(Manua.FindRowData("ProdNo", "100004"), new smap("PlanQty", "5", "Price", "12"));
        Assert.True((bool)Call(Import, "OnConfirm"));
        PurcArriveEdit Edit = Open(new PurcArriveEdit(Import.GetSuppNo(), Import.GetMasterInfo()));
        Get<MenuBind>(Edit, "m_MenuBind").SetMenuValue(new smap("DepNo", "100201"));
        Click(Edit, "保存");
        Click(Edit, "确认入库");
        Assert.Equal(Before + 5, Stock("100004"));
        // Querying by the new ExchNo must find exactly one arrival document.
        Assert.Equal(1, QueryNo(List, Get<PurcArriveHandle>(Edit, "m_ArriveHandle").GetMasterInfo().ExchNo).GetData().size());

        // 退货/选择单据：确认了的到货单，列出单号与金额
        PurcReturnList Returns = Open(new PurcReturnList());
        PurcArriveSelectView Pick = new PurcArriveSelectView();
        Pick.Show(Returns);
        FormSimpEdit PickForm = Get<FormSimpEdit>(Pick, "m_ViewFrom");
        PickForm.SetData(new smap("ShopNo", "1002"));
        Call(Pick, "OnPurcQuery", "");
        ListViewData Stor = PickForm.GetListView("PurcList");
        PurcStorMasterMeta Arrive = Get<PurcArriveHandle>(Edit, "m_ArriveHandle").GetMasterInfo();
        int Index = Stor.FindRowData("SID", Arrive.SID);
        Assert.Equal(new[] { Arrive.ExchNo, "60" }, new[] { Cell(Stor, Index, "单号"), Cell(Stor, Index, "到货金额").ToDouble().ToStr() });
        Select(Stor, "SID", Arrive.SID);
        Assert.True((bool)Call(Pick, "OnConfirm"));

        // 退 2 个，保存、确认退货；应付款仍是付款单可核销的到货未付额
        double Arrear = new PurcAccountOpera(Connect).GetAccount("S002").ArrearSum;
        PurcReturnEdit Return = Open(new PurcReturnEdit(Pick.GetOrderInfo()));
        // Returns 2 of the 5 at 12 each, so the amount is 24 and stock ends at Before + 5 − 2.
        Get<ListViewData>(Return, "m_ListView").SetRowData(0, new smap("Qty", "2", "Amt", "24"));
        Click(Return, "保存");
        Click(Return, "确认退货");
        Assert.Equal(Before + 3, Stock("100004"));
        // A confirmed return leaves ArrearSum unchanged, compared to 2 decimal places.
        Assert.Equal(Arrear, new PurcAccountOpera(Connect).GetAccount("S002").ArrearSum, 2);
        PurcStorMasterMeta Master = Get<PurcStorMasterMeta>(Return, "m_MasterInfo");
        Assert.Equal("24", QueryNo(Returns, Master.ExchNo).GetRowData(0, "Consume").ToDouble().ToStr());
    }

    [Fact]
    public void PayOrderReceiptsLowersArrears()
    {
        PurcOrderMasterMeta Order = NewOrder();
        Arrive(Order);
        PurcAccountOpera Account = new PurcAccountOpera(Connect);
        double Arrear = Account.GetAccount("S001").ArrearSum;

        // 订单管理/付款：带出订单确认了的到货单
        PurcOrderList List = Open(new PurcOrderList());
        Select(All<FormSimpList>(List).First().GetListView(), "SID", Order.SID);
        Click(List, "付款");
        PurcPayEdit Pay = Last<PurcPayEdit>();
        FormSimpHandle Form = Get<FormSimpHandle>(Pay, "m_ViewFrom");
        // The pay editor opens showing the supplier's current arrears as ArrearSum.
        Assert.Equal(Arrear.ToStr(), Form.GetFieldValue("ArrearSum"));
        Get<MenuBind>(Pay, "m_MenuBind").SetMenuValue(new smap("ShopNo", "1002"));
        Form.SetFieldValue("BankNo", "01");

        // 核销超过应付不能保存
        ListViewData Detail = Form.GetListView("DetailList");
        // 100 exceeds the 92 due for this order (60 + 32), so the save is refused and no pay
        // detail row exists for that arrival.
        Detail.SetRowData(0, "MoneyAmt", "100");
        Click(Pay, "保存");
        Assert.Equal(0, Rows("Purc_PayDetail", new DBWhere("StorSID", Detail.GetRowData(0, "StorSID"))).size());

        Detail.SetRowData(0, "MoneyAmt", "92");
        // UpOrderInfo recomputes the header from the edited detail before the valid save.
        Call(Pay, "UpOrderInfo");
        Click(Pay, "保存");
        Click(Pay, "确认付款");
        Assert.Equal(Arrear - 92, Account.GetAccount("S001").ArrearSum, 2);
        // Paying the full 92 sets PayState 2, while the part payment test gets 1 after paying 50.
        Assert.Equal("2", Row("Purc_OrderMaster", "SID", Order.SID)["PayState"]);
    }

    [Fact]
    public void ArriveImportLeavesOutSavedAndConfirmStopsAtOrderQty()
    {
        PurcOrderMasterMeta Order = NewOrder();
        string Err;
        PurcArriveHandle First = new PurcArriveHandle(Connect);
        First.ImportData(Order);
        First.SetMasterInfo(new smap("DepNo", "100201"));
        string PID = First.GetListProdData().First(s => s["ProdNo"] == "100001")["PID"];
        // Saves 6 of the 10 for 100001 without confirming.
        First.SetInQty(PID, 6);
        Assert.True(First.VerifOrder(out Err) && First.SaveOrder(), Err);

        // 已保存未确认的 6 个不再计入新到货单
        PurcArriveHandle Second = new PurcArriveHandle(Connect);
        Second.ImportData(Order);
        Second.SetMasterInfo(new smap("DepNo", "100201"));
        // The new arrival leaves out the 6 already saved, so only 10 − 6 = 4 remain.
        Assert.Equal("4", Second.GetListProdData().First(s => s["PID"] == PID)["Qty"]);
        Second.SetInQty(PID, 5);
        Assert.True(Second.VerifOrder(out Err) && Second.SaveOrder(), Err);

        Assert.True(First.VerifConfirm(out Err) && First.ConfirmOrder(), Err);
        // After the first document confirms 6, the second's 5 exceeds the remaining 4, and the
        // message names that product.
        Assert.False(Second.VerifConfirm(out Err));
        Assert.Equal("商品 法式长棍 入库数超过订单待到货数！", Err);
        // A confirmed document fails VerifConfirm again, with the "already confirmed" message.
        Assert.False(First.VerifConfirm(out Err));
        Assert.Equal("该单已经确认,无法修改！", Err);
    }

    [Fact]
    public void ReturnSaveNeedsDepotAndStock()
    {
        PurcReturnOrder Opera = new PurcReturnOrder(Connect);
        PurcStorMasterMeta Master = Opera.NewMasterMeta();
        Master.ShopNo = "1002";
        Master.SuppNo = "S002";
        // The quantity is one more than the depot's stock, so the stock check must fail once a
        // depot is set.
        PurcStorDetailList Detail = new PurcStorDetailList() { new PurcStorDetailMeta() { PID = "0", ProdNo = "100005", ProdName = "芝士蛋糕 6寸", Price = 70, Qty = Stock("100005") + 1 } };
        string Err;
        // The depot check comes first: with no DepNo the stock check is never reached.
        Assert.False(Opera.VerifSave(Master, Detail, out Err));
        Assert.Equal("请先选择一个出库仓库！", Err);
        Master.DepNo = "100201";
        Assert.False(Opera.VerifSave(Master, Detail, out Err));
        Assert.Equal("商品 芝士蛋糕 6寸 退货数超过库存！", Err);
    }

    [Fact]
    public void SplitQtyMustBeInsideLine()
    {
        PurcProdSplitView Split = new PurcProdSplitView(5);
        // The list passed as owner only carries the connection.
        Split.Show(new PurcArriveList() { m_Connect = Connect });
        FormSimpEdit Form = Get<FormSimpEdit>(Split, "m_ViewFrom");
        // 0 and the full line quantity 5 are both refused; 2 is accepted and returned by
        // GetSplitQty.
        foreach (string Qty in new[] { "0", "5" })
        {
            Form.SetData(new smap("SplitQty", Qty));
            Assert.False((bool)Call(Split, "OnConfirm"));
        }
        Form.SetData(new smap("SplitQty", "2"));
        Assert.True((bool)Call(Split, "OnConfirm"));
        Assert.Equal(2, Split.GetSplitQty());
    }

    [Fact]
    public void PartPaymentLeavesArrearAndOverPayRefused()
    {
        PurcOrderMasterMeta Order = NewOrder();
        Arrive(Order);
        PurcPayOrder Opera = new PurcPayOrder(Connect);
        PurcAccountOpera Account = new PurcAccountOpera(Connect);
        double Arrear = Account.GetAccount("S001").ArrearSum;
        string Err;

        PurcPayDetailList Detail = Opera.NewDetailList(Order);
        Detail[0].MoneyAmt = 50;
        PurcPayMasterMeta Master = new PurcPayMasterMeta() { ShopNo = "1002", SuppNo = "S001", BankNo = "01", MoneySum = 50, PaySum = 50 };
        Assert.True(Opera.SaveOrder(Master, Detail));
        // Saving a payment does not change arrears; only the confirm at the next line lowers them
        // by 50.
        Assert.Equal(Arrear, Account.GetAccount("S001").ArrearSum, 2);
        Assert.True(Opera.VerifConfirm(Master.SID, out Err) && Opera.ConfirmOrder(Master.SID), Err);
        Assert.Equal(Arrear - 50, Account.GetAccount("S001").ArrearSum, 2);
        // A part payment gives PayState 1.
        Assert.Equal("1", Row("Purc_OrderMaster", "SID", Order.SID)["PayState"]);
        // A payment confirmed once cannot be confirmed again.
        Assert.False(Opera.VerifConfirm(Master.SID, out Err));

        // 再核销 92 超过未付的 42
        Detail = Opera.NewDetailList(Order);
        // What remains unpaid is 92 − 50 = 42. A new detail list picks up this reduced amount.
        Assert.Equal(42, Detail[0].SurpluAmt, 2);
        Detail[0].MoneyAmt = 92;
        Master = new PurcPayMasterMeta() { ShopNo = "1002", SuppNo = "S001", BankNo = "01", MoneySum = 92, PaySum = 92 };
        Assert.True(Opera.SaveOrder(Master, Detail));
        // Saving 92 still succeeds; the overpayment is only refused at confirm, with a message
        // starting with "单据 ".
        Assert.False(Opera.VerifConfirm(Master.SID, out Err));
        Assert.StartsWith("单据 ", Err);
    }
}
