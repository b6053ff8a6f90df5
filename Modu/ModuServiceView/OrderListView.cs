/*
 * Base for document list pages. Show gets the subclass's settings, builds the document menu, query
 * bar, list and optional detail pane, then loads data. The query bar and audit both reload through
 * UpData, which keeps the selection. Editing opens the Edit view in the same tab, and selecting a
 * row fills the detail pane through QueryDetail and TransDetail.
 */
using System;
using ModuBase;
using ModuBind;
using ModuControl;
using ModuHandleAudit;
using ModuHandleBase;
using ModuHandleOrder;
using ModuViewBind;
using ModuViewBox;
using ModuViewForm;

namespace ModuServiceView
{
    // 单据列表：查询栏、单据表格、右侧明细；Param.Edit 新增与修改，Param.Audit 审核（须有 .Check 权限）
    public abstract class OrderListView : BaseView
    {
        public class OrderParam
        {
            public string Title = "";
            public IOrderQuery Query;
            public IOrderAudit Audit;
            public Type Edit;                   //编辑视图，构造为 () 或 (string SID)
            public bool IsRightView = true;     //右侧明细
        }

        private OrderParam m_Param = new OrderParam();
        private MenuBind m_MenuBind = new MenuBind();
        private QueryViewBind m_QueryView;
        private FormSimpList m_ViewFrom;
        private ListViewData m_OrderList;

        protected abstract void InitParam(OrderParam Param);
        protected abstract void CreateMenu(MenuBind Menu);
        protected abstract void CreateQuery(QueryViewBind QueryView);
        protected abstract void CreateOrderList(ListViewData ListView);

        protected virtual void CreateDetailList(ListViewData ListView)
        {
        }

        protected virtual void TransDetail(ref vmap Data)
        {
        }

        protected virtual void InitQuery(QueryViewBind QueryView)
        {
            CreateQuery(QueryView);
        }

        protected virtual vmap QueryData(DBWhere Where)
        {
            return m_Param.Query.QueryList(Where);
        }

        protected virtual vmap QueryDetail(string SID, smap Info)
        {
            return m_Param.Query.QueryDetail(SID);
        }

        public override void Show()
        {
            InitParam(m_Param);
            MenuBind.MenuGroup Group = m_MenuBind.AddMenuGroup("单据");
            if (m_Param.Edit != null)
            {
                // Edit needs a public parameterless constructor here, and a public constructor
                // taking the SID string for OnEdit.
                Group.AddItem("新增", "OrderAdd", MenuBind.MenuImg.Add, s => ShowForm((BaseView)Activator.CreateInstance(m_Param.Edit)));
                Group.AddItem("修改", "OrderEdit", MenuBind.MenuImg.Edit, s => OnEdit());
            }
            if (m_Param.Audit != null)
            {
                Group.AddItem("审核", "OrderAudit", MenuBind.MenuImg.Ok, s => OnAudit());
                // Audit is enabled only if the role has the function "<full type name>.Check".
                // That is the key BaseMenu.GetFunList makes for a menu item with AuthType.Check.
                m_MenuBind.SetMenuEnabled("OrderAudit", new FunHandle(m_Connect).IsFun(GetType().FullName + "." + AuthType.Check));
            }
            // CreateMenu runs after the built-in items and works on the same MenuBind.
            CreateMenu(m_MenuBind);

            m_ViewFrom = new FormSimpList(m_Param.Title);
            m_ViewFrom.Init(m_MenuBind);
            // Every query bar action reloads the list through UpData.
            m_QueryView = new QueryViewBind(s => UpData());
            InitQuery(m_QueryView);
            m_ViewFrom.SetQueryView(m_QueryView);
            m_OrderList = m_ViewFrom.GetListView();
            // The AuditFlag column shows names from the audit state map instead of raw codes.
            m_OrderList.Source.SetColumnDisplay("AuditFlag", HandleOpera.GetAuditStateMap());   //审核状态列显示名称
            CreateOrderList(m_OrderList);
            if (m_Param.Edit != null) m_OrderList.SetCallRowDoubleClick(s => OnEdit());
            if (m_Param.IsRightView)
            {
                ViewBind Detail = new ViewBind();
                // The detail list is created by CreateDetailList when the field builds its list
                // view.
                Detail.AddField(new FieldListView("Detail", (k, l) => CreateDetailList(l)));
                m_ViewFrom.SetDetailView("单据明细", Detail);
                m_ViewFrom.SetRightWidth(420);
                m_OrderList.SetCallRowSelect(OnOrderSelect);
            }
            // UpData runs last, once the list and query bar exist.
            AddChildForm(m_ViewFrom);
            UpData();
        }

        // 重读后选回原来的单据
        protected void UpData()
        {
            // The SID is read before SetData replaces the rows. If the document is gone after the
            // reload, FindRowData gives a negative row and focus is left alone.
            string SID = GetSelectSID();
            m_OrderList.SetData(QueryData(m_QueryView.GetWhere()));
            int Row = m_OrderList.FindRowData("SID", SID);
            if (Row >= 0) m_OrderList.SetRowFocused(Row);
        }

        protected string GetSelectSID()
        {
            return m_OrderList.GetSelected("SID");
        }

        protected string GetMenuValue(string Kay)
        {
            return m_MenuBind.GetMenuValue(Kay);
        }

        // 查询栏的值，日期区间为 Kay 与 Kay+"End"
        protected smap GetParamInfo()
        {
            return m_QueryView.GetData();
        }

        protected void ImportData(string Title, BaseImportData Data)
        {
            // Reloads only when ShowImport returns true.
            if (Data.GetBind().ShowImport(this, Title)) UpData();
        }

        private void OnOrderSelect(smap Info)
        {
            // TransDetail takes Data by ref, so it may replace the fetched rows before they fill
            // the detail pane.
            vmap Data = QueryDetail(Info["SID"], Info);
            TransDetail(ref Data);
            m_ViewFrom.SetDetailSource("Detail", Data);
        }

        private void OnEdit()
        {
            string SID = GetSelectSID();
            // Nothing happens when no row is selected.
            if (SID != "") ShowForm((BaseView)Activator.CreateInstance(m_Param.Edit, SID));
        }

        private void OnAudit()
        {
            string SID = GetSelectSID(), Err;
            if (SID == "") return;
            // A failed audit shows the returned error and leaves the list as it is. Success shows
            // a notice and reloads, so the row's audit state refreshes.
            if (!m_Param.Audit.AuditOrder(SID, out Err))
            {
                ToastView.Show(this, Err);
                return;
            }
            ToastView.Show(this, "审核成功！");
            UpData();
        }
    }
}
