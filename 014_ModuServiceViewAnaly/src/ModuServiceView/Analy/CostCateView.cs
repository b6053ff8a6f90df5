/*
 * Declares the expense-analysis views: categories, items, fill plans, the fill list, the fill
 * dialog and the message send records. Each view's Show first calls its own InitBind, which builds
 * a TableBind over m_Connect and a ViewBind of fields. Show then passes both to a form and adds it
 * as a child form or dialog. CostPlanView registers read, save and delete callbacks so a plan's
 * item rows in Cost_PlanItem are kept in step with the plan. CostListView opens CostFillView for a
 * new or existing fill and refreshes the list when the dialog succeeds.
 */
namespace ModuServiceViewAnaly
{
  using ModuBase;
  using ModuBind;
  using ModuViewBind;
  using ModuViewForm;
  using ModuServiceView;
  using ModuServiceControl;

  /// <summary>
  /// 费用类别窗体
  /// </summary>
  class CostCateView : BaseView
  {
    private TableBind m_TableBind = null;               // 返回绑定
    private ViewBind m_ViewBind = null;                 // 界面绑定

    /// <summary>
    /// 显示费用类别窗体
    /// </summary>
    public override void Show()
    {
      // InitBind must run first: both bind fields are null until it assigns them, and From.Init
      // reads them.
      InitBind();

      // 树型窗体

      var From = new FormViewTree("费用类别");

      From.Init(m_ViewBind, m_TableBind);

      AddChildForm(From);
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    private void InitBind()
    {
      // Cost_SubCate is bound with CateNo as key column and CateName as caption column;
      // CostInfoView binds the same table and columns for its category tree.
      m_TableBind = new TableBind("Cost_SubCate", "CateNo", "CateName", m_Connect);

      // PareNo holds a row's parent category number, which turns the rows into a hierarchy.
      m_TableBind.SetParentKey("PareNo");

      // 生成树列表

      smap CateMap = new smap("", "顶层");

      // The parent choices start with an empty-key entry captioned as top level, so a category
      // whose PareNo is empty sits at the root. Existing categories follow, read once when the
      // view opens, so categories added later are not offered until it is reopened.
      CateMap.AddRange(m_TableBind.GetData().Tosmap("CateNo", "CateName"));

      // 生成界面绑定

      var View = new ViewBind();

      View.AddField(new FieldComboBox("上级类别", "PareNo", CateMap));

      View.AddField(new FieldEdit("类别编号", "CateNo"));
      View.AddField(new FieldEdit("类别名称", "CateName"));

      View.SetColumnView("CateNo,CateName");

      m_ViewBind = View;
    }
  }

  /// <summary>
  /// 费用方案窗体
  /// </summary>
  class CostPlanView : BaseView
  {
    private FormViewList m_FromView = null;             // 窗体列表
    private TableBind m_TableBind = null;               // 返回绑定
    private ViewBind m_ViewBind = null;                 // 界面绑定
    private ModuHandleBase.ShopOpera m_ShopOpera = null;        // 门店操作

    /// <summary>
    /// 显示费用方案窗体
    /// </summary>
    public override void Show()
    {
      InitBind();

      m_FromView = new FormViewList("填报方案");

      m_FromView.Init(m_ViewBind, m_TableBind);

      m_FromView.SetDataBindCall(new DataBindCall(OnDataRead, OnDataSave, OnDataDel));

      AddChildForm(m_FromView);
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    private void InitBind()
    {
      // Created here because OnCollShopConvert needs it to add shop names.
      m_ShopOpera = new ModuHandleBase.ShopOpera(m_Connect);

      m_TableBind = new TableBind("Cost_PlanInfo", "PlanNo", "PlanName", m_Connect);

      var FormView = new ViewBind();

      var BaiscView = new ViewBind("基本资料");

      BaiscView.AddField(new FieldEdit("方案编号", "PlanNo"));
      BaiscView.AddField(new FieldEdit("方案名称", "PlanName"));

      BaiscView.AddField(new FieldComboBox("填报周期", "FreqType", ModuHandleAnaly.CostOpera.GetFreqTypeMap(), new FieldComboBox.ItemStyle() { DefaultOne = true }));
      BaiscView.AddField(new FieldComboBox("填报对象", "CollType", ModuHandleAnaly.CostOpera.GetCollTypeMap(), new FieldComboBox.ItemStyle() { DefaultOne = true }));

      BaiscView.AddField(new FieldSwitch("需要审核", "AuditType"));

      // 填报时间

      var TimesView = new ViewBind("填报时间");

      // Each range is edited through its own selector control attached to the button edit.
      TimesView.AddField(new FieldButtonEdit("时段范围", "HourRange", new ModuServiceControl.HourSelectView()));
      TimesView.AddField(new FieldButtonEdit("日期范围", "DayRange", new ModuServiceControl.DaySelectView()));
      TimesView.AddField(new FieldButtonEdit("星期范围", "WeekRange", new ModuServiceControl.WeekSelectView()));

      // 填报门店

      var MasterView = new ViewBind("填报门店", "ShopView");

      // The shop tab is named ShopView so SetLimitShow below can toggle the whole tab.
      MasterView.AddField(new FieldButton("选择门店", "ShopImport", OnShopImport));
      // The stored CollShop value is split at commas by OnCollShopConvert into rows keyed by
      // ShopNo.
      MasterView.AddField(new FieldListView("", "CollShop", OnCollShopCreate, "ShopNo", OnCollShopConvert));

      // 填报字段

      var ItemView = new ViewBind("填报项目");

      ItemView.AddField(new FieldButton("选择项目", "SubImport", OnSubImport));
      // SubList rows are loaded by OnDataRead and written back to Cost_PlanItem by OnDataSave.
      ItemView.AddField(new FieldListView("", "SubList", new smap("SubNo", "项目编号", "SubName", "项目名称"), OnSubListCreate));

      FormView.AddTabbedField(BaiscView, TimesView, MasterView, ItemView);

      // PlanNo is also the key the item callbacks read and write by.
      FormView.SetNoNull("PlanNo,PlanName");

      FormView.SetColumnView("PlanNo,PlanName,FreqType,CollType");

      // Ties the ShopView tab's visibility to CollType having the value "0".
      FormView.SetLimitShow("ShopView", "CollType", "0");

      m_ViewBind = FormView;
    }

    /// <summary>
    /// 导入门店数据
    /// </summary>
    private void OnShopImport(FieldEvent e)
    {
      // 列表数据

      var List = e.Bind.GetFieldListView("CollShop");

      // The current rows are handed to the selector as the checked set; if the dialog is cancelled
      // the list is left unchanged.
      var Data = List.GetData();

      // 选择门店

      var From = new ModuServiceControl.ShopSelectView(m_Connect);

      From.SetCheckData(Data);

      if (!From.Show()) return;

      // The list is replaced with the checked rows, keeping only ShopNo and ShopName, not merged
      // with the old rows.
      Data = From.GetCheckData("ShopNo,ShopName");

      List.SetData(Data);
    }

    /// <summary>
    /// 门店列表初始化
    /// </summary>
    private void OnCollShopCreate(string kay, ModuControl.ListViewData ListView)
    {
      ListView.InstColumn(new smap("ShopNo", "门店编号", "ShopName", "门店名称"));

      ListView.Source.SetDellRowButton();
    }

    /// <summary>
    /// 装换门店数据
    /// </summary>
    private vmap OnCollShopConvert(string kay, string value)
    {
      // Example: "S01,S02" is split into two rows with ShopNo S01 and S02; ExtendShopInfo then
      // fills ShopName for each by its ShopNo.
      vmap AllData = sys.separ(value, ',', 0).ToVmap("ShopNo");

      m_ShopOpera.ExtendShopInfo(AllData, "ShopName", "ShopNo");

      return AllData;
    }

    /// <summary>
    /// 导入方案项目
    /// </summary>
    private void OnSubImport(FieldEvent e)
    {
      // 列表数据

      var List = e.Bind.GetFieldListView("SubList");

      // Same pattern as OnShopImport, but over cost items with SubNo and SubName.
      var Data = List.GetData();

      // 选择项目

      var From = new ModuServiceControl.CostSubSelectView(m_Connect);

      From.SetCheckData(Data);

      if (!From.Show()) return;

      Data = From.GetCheckData("SubNo,SubName");

      List.SetData(Data);
    }

    /// <summary>
    /// 填报列表初始化
    /// </summary>
    private void OnSubListCreate(string kay, ModuControl.ListViewData ListView)
    {
      ListView.Source.SetDellRowButton();
    }

    /// <summary>
    /// 界面数据读取事件
    /// </summary>
    private void OnDataRead(LayoutBind Bind)
    {
      var Kay = Bind.GetFieldValue("PlanNo");

      // A plan not yet numbered has no stored items to load.
      if (Kay == "") return;

      // 读取数据

      var Join = new DBJoin();

      // The join is on SubNo: Cost_SubInfo supplies number and name, while Cost_PlanItem adds no
      // columns and limits the rows to this plan's items.
      Join.AddTab("Cost_SubInfo", "SubNo,SubName", "SubNo", null, null);

      Join.AddTab("Cost_PlanItem", "", "SubNo", new DBWhere("PlanNo", Kay), null);

      var Data = m_DB.GetSqlJOIN(Join);

      // 界面赋值

      Bind.GetFieldListView("SubList").SetData(Data);
    }

    /// <summary>
    /// 界面数据保存事件
    /// </summary>
    private bool OnDataSave(LayoutBind Bind, DBSql sql)
    {
      var Party = Bind.GetFieldValue("PlanNo");

      var Data = Bind.GetFieldListView("SubList").GetData();

      // Each item row gets the plan number so it can be inserted keyed to the plan.
      Data.AddExtend(new smap("PlanNo", Party));

      // 项目数据

      sql.AddDel("Cost_PlanItem", new DBWhere("PlanNo", Party));

      // CutKay cuts each row down to PlanNo and SubNo before insert, so SubName is not written.
      sql.AddInsert("Cost_PlanItem", Data.CutKay("PlanNo,SubNo"));

      return true;
    }

    /// <summary>
    /// 删除方案处理
    /// </summary>
    private bool OnDataDel(smap Data, DBSql sql)
    {
      var Party = Data["PlanNo"];

      // Deleting a plan also queues removal of its item rows in the same DBSql.
      sql.AddDel("Cost_PlanItem", new DBWhere("PlanNo", Party));

      return true;
    }
  }

  /// <summary>
  /// 费用填报窗体
  /// </summary>
  class CostFillView : ModuServiceView.BaseBox
  {
    /// <summary>
    /// Set by the constructor used: Edit when opened from an existing fill's SID, Add when started
    /// from a plan.
    /// </summary>
    enum HandleType
    {
      Add,              // 新增数据
      Edit,             // 修改数据
    }

    private HandleType m_Type;                              // 操作类型

    private ModuViewForm.FormSimpEdit m_ViewFrom = null;    // 表单对象

    private ModuHandleAnaly.CostOpera m_CostOpera = null;   // 费用操作

    private CostFillHandle m_CostHandle = null;             // 费用处理
    private ModuHandleAnaly.CostPlanInfoMeta m_PlanInfo = null;          // 填报方案

    private string m_SID = null;                            // 填报SID

    /// <summary>
    /// 构造方法
    /// </summary>
    public CostFillView(string SID)
    {
      m_SID = SID;

      m_Type = HandleType.Edit;
    }

    /// <summary>
    /// 构造方法
    /// </summary>
    public CostFillView(ModuHandleAnaly.CostPlanInfoMeta Plan)
    {
      m_PlanInfo = Plan;

      m_Type = HandleType.Add;
    }

    /// <summary>
    /// 显示方法
    /// </summary>
    protected override bool Show()
    {
      // 初始化
      m_ViewFrom = new ModuViewForm.FormSimpEdit("报表填报");

      // InitData must precede InitBind: in Edit mode m_PlanInfo is known only after the record is
      // read, and InitBind reads its CollType.
      InitData();

      InitBind();

      // 视图设置
      m_ViewFrom.SetViewSize(550, 700);

      m_ViewFrom.SetConfirmtCall(OnConfirm);

      return AddDialog(m_ViewFrom);
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    private void InitData()
    {
      m_CostOpera = new ModuHandleAnaly.CostOpera(m_Connect);

      m_CostHandle = new CostFillHandle(m_Connect);

      // Edit loads the stored fill and takes its plan from it; Add starts a new fill from the plan
      // passed in.
      if (m_Type == HandleType.Edit)
      {
        m_CostHandle.ReadData(m_SID);

        m_PlanInfo = m_CostHandle.GetPlanInfo();
      }
      else
      {
        m_CostHandle.NewData(m_PlanInfo);
      }
    }

    /// <summary>
    /// 初始化界面
    /// </summary>
    private void InitBind()
    {
      // 填报信息

      var Master = new ViewBind("填报信息");

      // Edit shows date and shop read-only; Add lets the user pick them. In both modes the shop
      // field is added only when the plan's CollType is Shop.
      if (m_Type == HandleType.Edit)
      {
        Master.AddField(new FieldEdit("费用日期", "CostDate", FieldEdit.TextType.Readonly));

        if (m_PlanInfo.CollType == ModuHandleAnaly.CostPlanCollType.Shop)
        {
          Master.AddField(new FieldEdit("填报门店", "ShopNo", FieldEdit.TextType.Readonly));
        }
      }
      else
      {
        Master.AddField(new FieldDate("费用日期", "CostDate"));

        if (m_PlanInfo.CollType == ModuHandleAnaly.CostPlanCollType.Shop)
        {
          Master.AddField(new FieldComboLook("填报门店", "ShopNo", new ModuServiceControl.ShopListLookUp(m_Connect)));
        }
      }

      Master.AddField(new FieldEdit("备注", "OptNote"));

      // 清单数据

      var Order = new ViewBind("费用明细");

      Order.AddField(new FieldVListView("SubList", OnCreateSubList));

      var FormView = new ViewBind();

      FormView.AddTabbedField(Master, Order);

      m_ViewFrom.Init(FormView);

      // The form starts from the handler's master values, either read from the stored fill or
      // newly created.
      m_ViewFrom.SetData(m_CostHandle.GetMasterInfo().GetValue());
    }

    /// <summary>
    /// 新增商品清单列表处理方法
    /// </summary>
    private void OnCreateSubList(string kay, ModuControl.VListViewData ListView)
    {
      // The handler builds the list itself, so the detail columns follow the plan it holds.
      m_CostHandle.InitList(ListView);
    }

    /// <summary>
    /// 界面提交回调方法
    /// </summary>
    private bool OnConfirm()
    {
      // The form values go into the handler first so VerifOrder and SaveOrder see the current
      // header.
      m_CostHandle.SetMasterInfo(m_ViewFrom.GetData());

      var SubList = m_ViewFrom.GetVListView("SubList").GetData(0);

      // 判断数据

      string MSG;

      // On a failed check the handler's message is shown as a toast and the confirm ends with
      // false, as it also does when the save fails.
      if (!m_CostHandle.VerifOrder(SubList, out MSG))
      {
        ModuViewBox.ToastView.Show(this, MSG);

        return false;
      }

      // 保存数据

      if (!m_CostHandle.SaveOrder(SubList))
      {
        ModuViewBox.ToastView.Show(this, "保存单据失败!");

        return false;
      }

      return true;
    }
  }

  /// <summary>
  /// 发送记录窗体
  /// </summary>
  class MsgListView : ModuServiceView.BaseView
  {
    private ModuViewBind.MenuBind m_MenuBind;	// 菜单绑定
    private ModuViewForm.FormSimpList m_ViewFrom;		// 表单界面
    private ModuControl.ListViewData m_ListView;		// 列表控件

    /// <summary>
    /// 显示发送记录窗体
    /// </summary>
    public override void Show()
    {
      // 生成视图对象

      InitMenu();

      // 通用窗体
      m_ViewFrom = new ModuViewForm.FormSimpList("发送记录");

      m_ViewFrom.Init(m_MenuBind);

      // The list control exists only after Init, so it is fetched afterwards.
      m_ListView = m_ViewFrom.GetListView();

      InitBind();

      // The first load and the query button both go through UpData.
      UpData();

      AddChildForm(m_ViewFrom);
    }

    /// <summary>
    /// 初始化菜单
    /// </summary>
    private void InitMenu()
    {
      var Menu = new ModuViewBind.MenuBind();

      m_MenuBind = Menu;
    }

    /// <summary>
    /// 初始化绑定
    /// </summary>
    private void InitBind()
    {
      // 绑定对象
      m_ViewFrom.SetQueryView(CreateQueryView());
    }

    /// <summary>
    /// 生成查询条件
    /// </summary>
    private ModuViewBind.QueryViewBind CreateQueryView()
    {
      var Bind = new ModuViewBind.QueryViewBind(OnButtonQuery);

      Bind.AddDateTime("发送时间", "OptTime");

      Bind.AddLine();

      Bind.AddText("手机号码", "Mobile");

      return Bind;
    }

    /// <summary>
    /// 查询按钮
    /// </summary>
    private void OnButtonQuery(string Kay)
    {
      UpData();
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    private void UpData()
    {
      // 查询条件

      var Query = m_ViewFrom.GetQueryData();
    }
  }

  /// <summary>
  /// 费用项目窗体
  /// </summary>
  class CostInfoView : ModuServiceView.BaseView
  {
    private ModuBind.TableBind m_TableCate;             // 类别绑定
    private ModuViewBind.ViewBind m_ViewCate;           // 类别视图

    private ModuBind.TableBind m_TableItem;             // 项目绑定
    private ModuViewBind.ViewBind m_ViewItem;           // 项目视图

    /// <summary>
    /// 显示窗体
    /// </summary>
    public override void Show()
    {
      // InitBind must run first so both bind pairs are set before the form reads them.
      InitBind();

      // 类别窗体

      var CateFrom = new ModuViewForm.FormViewMultList("费用项目");

      // 设置类别

      CateFrom.InitCate(m_ViewCate, m_TableCate);

      // 设置列表

      CateFrom.Init(m_ViewItem, m_TableItem);

      AddChildForm(CateFrom);
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    private void InitBind()
    {
      // The same category table and columns as CostCateView, with PareNo as parent key so the
      // category picker below can show a tree.
      m_TableCate = new ModuBind.TableBind("Cost_SubCate", "CateNo", "CateName", m_Connect);

      m_TableCate.SetParentKey("PareNo");

      // 类别视图

      var View = new ViewBind();

      View.AddField(new FieldEdit("类别编号", "CateNo"));
      View.AddField(new FieldEdit("类别名称", "CateName"));

      m_ViewCate = View;

      // 项目绑定

      m_TableItem = new ModuBind.TableBind("Cost_SubInfo", "SubNo", m_Connect);

      var FormView = new ViewBind();

      // 基础信息

      var BaiscView = new ViewBind("基础信息");

      // The category picker is a tree over m_TableCate, showing number and name columns.
      BaiscView.AddField(new FieldComboTree("费用类别", "CateNo", m_TableCate, new smap("CateNo", "类别编号", "CateName", "类别名称")));

      BaiscView.AddField(new FieldEdit("费用编号", "SubNo"));
      BaiscView.AddField(new FieldEdit("费用名称", "SubName"));

      // 限制方式

      var LimitView = new ViewBind("填报限制");

      LimitView.AddField(new FieldComboBox("限制方式", "LimitTyep", ModuHandleAnaly.CostOpera.GetSubLimitMap()));

      LimitView.AddField(new FieldEdit("最小金额", "LimitMin"));
      LimitView.AddField(new FieldEdit("最大金额", "LimitMax"));

      // LimitTemp is stored as a string that OnLimitTempConvert splits at commas into rows with a
      // Value column.
      LimitView.AddField(new FieldListView("费用模板", "LimitTemp", OnLimitTempCreate, "Value", OnLimitTempConvert));

      FormView.AddTabbedField(BaiscView, LimitView);

      FormView.SetNoNull("SubNo,SubName");

      FormView.SetColumnView("SubNo,SubName");

      // The LimitTyep value drives the limit fields: "1" shows the minimum and maximum amounts,
      // "2" shows the amount template list.
      FormView.SetLimitShow("LimitMin,LimitMax", "LimitTyep", "1");

      FormView.SetLimitShow("LimitTemp", "LimitTyep", "2");

      m_ViewItem = FormView;
    }

    /// <summary>
    /// 费用模板创建
    /// </summary>
    private void OnLimitTempCreate(string kay, ModuControl.ListViewData ListView)
    {
      // The template list has one Value column, formatted as money and editable, plus a row for
      // adding new items.
      ListView.InstColumn(new smap("Value", "金额"));

      ListView.Format.SetFormat("Value", ModuControl.ColumnDataType.Money);

      ListView.Edit.SetEdit("Value");

      ListView.Source.SetNewItemRow();
    }

    /// <summary>
    /// 费用模板转换
    /// </summary>
    private vmap OnLimitTempConvert(string kay, string value)
    {
      // Example: "10,20" becomes two rows with Value 10 and 20.
      return sys.separ(value, ',', 0).ToVmap("Value");
    }
  }

  /// <summary>
  /// 费用填报列表窗体
  /// </summary>
  class CostListView : ModuServiceView.OrderListView
  {
    private ModuHandleAnaly.CostOpera m_CostOpera;          // 费用操作
    private ModuHandleBase.ShopOpera m_ShopOpera;   

    /// <summary>
    /// 初始化
    /// </summary>
    protected override void InitParam(OrderParam Param)
    {
      m_ShopOpera = new ModuHandleBase.ShopOpera(m_Connect);

      m_CostOpera = new ModuHandleAnaly.CostOpera(m_Connect);

      Param.Title = "填报管理";

      // CostOrder supplies the order list's query over m_Connect.
      Param.Query = new ModuHandleAnaly.CostOrder(m_Connect);

      // 右键菜单

      Param.IsRightView = false;
    }

    /// <summary>
    /// 创建菜单
    /// </summary>
    protected override void CreateMenu(ModuViewBind.MenuBind Menu)
    {
      ModuViewBind.MenuBind.MenuGroup Group;

      // 操作菜单

      Group = Menu.AddMenuGroup("操作");

      // The menu item lists the plans from PlanInfo; OnNewFill reads the chosen plan back through
      // GetMenuValue.
      Group.AddListItem("新填报", "NewFill", m_CostOpera.PlanInfo.GetMap(), ModuViewBind.MenuBind.MenuImg.OrderNew, OnNewFill);

      Group.AddItem("导入", "Import", ModuViewBind.MenuBind.MenuImg.FileRead, OnImportFile);
    }

    /// <summary>
    /// 创建查询条件
    /// </summary>
    protected override void CreateQuery(ModuViewBind.QueryViewBind QueryView)
    {
      QueryView.AddDateTime("填报时间", "OptTime");

      // Mixin adds an empty-key entry so the query can leave the plan filter open.
      QueryView.AddComboBox("填报方案", "PlanNo", m_CostOpera.PlanInfo.GetMap().Mixin("", "全部"));

      QueryView.AddComboBox("填报对象", "CollType", ModuHandleAnaly.CostOpera.GetCollTypeMap().Mixin("", "全部"));

      QueryView.AddSelectList("填报门店", "ShopNo", new ModuServiceControl.ShopSelectView(m_Connect));
    }

    /// <summary>
    /// 创建单据列表
    /// </summary>
    protected override void CreateOrderList(ModuControl.ListViewData ListView)
    {
      ListView.InstColumn(new smap
      (
        "PlanNo", "方案名称",
        "CostDate", "费用日期",
        "CollType", "填报对象",
        "ShopNo", "填报门店",
        "AuditFlag", "审核状态",
        "AuditTime", "审核时间",
        "OptNote", "填报备注",
        "OptTime", "填报时间"
      ));

      // Stored plan numbers, collection types, audit flags and shop numbers are shown through
      // their lookup maps, not as raw values.
      ListView.Source.SetColumnDisplay("PlanNo", m_CostOpera.PlanInfo.GetMap());
      ListView.Format.SetFormat("CostDate", ModuControl.ColumnDataType.Date);
      ListView.Source.SetColumnDisplay("CollType", ModuHandleAnaly.CostOpera.GetCollTypeMap());

      ListView.Source.SetColumnDisplay("AuditFlag", ModuHandleBase.HandleOpera.GetAuditStateMap());
      ListView.Source.SetColumnDisplay("ShopNo", m_ShopOpera.GetShopMap());
      ListView.Format.SetFormat("AuditTime", ModuControl.ColumnDataType.DateTime);
      ListView.Format.SetFormat("OptTime", ModuControl.ColumnDataType.DateTime);

      ListView.Edit.AddButton(ModuControl.ColumnButtonType.Edit, OnOrderListClick);
    }

    /// <summary>
    /// 列表按钮被点击
    /// </summary>
    private void OnOrderListClick(string Kay, ModuBase.smap Info, int Row)
    {
      string Sid = Info["SID"];

      // Rows with an empty SID are ignored.
      if (Sid == "") return;

      var To = new CostFillView(Sid);

      // The list is reloaded only when the dialog reports success.
      if (!To.Show(this)) return;

      UpData();
    }

    /// <summary>
    /// 新填报单据
    /// </summary>
    private void OnNewFill(string Kay)
    {
      // 判断方案

      string Kay2 = GetMenuValue("NewFill");

      // Nothing happens when no plan has been chosen.
      if (Kay2 == "") return;

      if (!new CostFillView(m_CostOpera.PlanInfo.GetInfo(Kay2)).Show(this)) return;

      UpData();
    }

    /// <summary>
    /// 导入处理
    /// </summary>
    private void OnImportFile(string Kay)
    {
      // 界面生成

      var View = new ModuViewBind.ViewBind();

      View.AddField(new ModuViewBind.FieldComboBox("填报方案", "PlanNo", m_CostOpera.PlanInfo.GetMap(), new ModuViewBind.FieldComboBox.ItemStyle() { DefaultOne = true }));
      View.AddField(new ModuViewBind.FieldDate("费用日期", "CostDate"));


      var From = new ModuServiceControl.MultipleInputBox("方案选择", View);

      // Cancelling the input box leaves nothing to import.
      if (!From.Show(this)) return;

      // CostDate and PlanNo from the input are passed to CostImportData, which ImportData runs
      // under the given title.
      var Input = From.GetInput();

      // 导入处理

      ImportData("填报导入", new CostImportData(m_Connect, Input["CostDate"], Input["PlanNo"]));
    }
  }
}
