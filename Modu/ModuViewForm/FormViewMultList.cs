/*
 * A FormViewBase with a category tree on the left and a list filtered by the selected category.
 * InitCate must run before either Init overload, since InitList reloads the categories from
 * m_CateTable. One Init edits rows in the base edit area; the HandleInter one passes no view, so
 * there is no edit area and adding, double-click and the Edit button go to the handler. Categories
 * are edited in a popup FormSimpEdit, and reloading them clears the category filter.
 */
using System.Windows.Forms;
using ModuBase;
using ModuBind;
using ModuControl;
using ModuViewBind;
using ModuViewBox;

namespace ModuViewForm
{
    // 分类表维护：左侧类别树（可增改删），中间按类别过滤的表格，右侧编辑；或由 HandleInter 自行新增、修改
    public class FormViewMultList : FormViewBase
    {
        public interface HandleInter
        {
            void CreateView(ListViewData ListView);
            void AddData();
            void EditData(smap Info);
        }

        private TreeViewData m_Cate = new TreeViewData();
        private ViewBind m_CateView;
        private TableBind m_CateTable;
        private smap m_CateRow;
        private ListViewData m_List = new ListViewData();
        private HandleInter m_Inter;

        public FormViewMultList(string Title) : base(Title)
        {
        }

        public void InitCate(ViewBind View, TableBind Table)
        {
            m_CateView = View;
            m_CateTable = Table;
            // The tree links rows by Kay and ParentKay and shows the NameKay column.
            m_Cate.InstColumn(Table.Kay, Table.ParentKay, new smap(Table.NameKay, ""));
            m_Cate.SetRootName("全部");
            m_Cate.SetCallNodeSelect(OnCateSelect);
        }

        public void Init(ViewBind View, TableBind Table, MenuBind Menu = null)
        {
            InstColumn(m_List, View);
            InitList(View, Table, Menu);
        }

        public void Init(HandleInter Inter, TableBind Table, MenuBind Menu)
        {
            m_Inter = Inter;
            Inter.CreateView(m_List);
            m_List.SetCallRowDoubleClick(Inter.EditData);
            InitList(null, Table, Menu);
            // The Edit button acts on the selected list row and does nothing when none is
            // selected.
            m_MenuBind.AddMenuGroup("修改").AddItem("修改", "Edit", MenuBind.MenuImg.Edit, s => { if (m_List.GetSelected() != null) Inter.EditData(m_List.GetSelected()); });
        }

        private void InitList(ViewBind View, TableBind Table, MenuBind Menu)
        {
            m_List.SetCallRowSelect(ShowItem);
            Control Cate = m_Cate.GetControl();
            Control List = m_List.GetControl();
            Cate.Width = 200;
            List.Width = 420;
            // Cate comes first, so it sits leftmost; with no view, as in the handler path, the
            // list fills the rest.
            InitForm(View, Table, Menu, Cate, List);
            MenuBind.MenuGroup Group = m_MenuBind.AddMenuGroup("类别");
            Group.AddItem("新增类别", "CateAdd", MenuBind.MenuImg.Add, s => OnCateEdit(null));
            Group.AddItem("修改类别", "CateEdit", MenuBind.MenuImg.Edit, s => { if (m_CateRow != null) OnCateEdit(m_CateRow); });
            Group.AddItem("删除类别", "CateDel", MenuBind.MenuImg.Return, s => OnCateDel());
            UpCate();
        }

        private void UpCate()
        {
            m_CateRow = null;
            m_List.DellFilter(m_CateTable.Kay);
            // The category selection and filter are dropped before the tree reloads, so the list
            // shows every row again.
            m_Cate.SetData(m_CateTable.GetData());
        }

        protected override void ShowData(vmap Data)
        {
            ShowList(m_List, Data);
        }

        protected override void OnAdd()
        {
            if (m_Inter != null) m_Inter.AddData();
            else base.OnAdd();
        }

        // 新增的行属于所选类别
        protected override smap NewData()
        {
            // The new row's column named after the category table's key is set to the selected
            // category, or "" when none or the root is selected.
            return new smap(m_CateTable.Kay, GetSelectCate());
        }

        public string GetSelectCate()
        {
            return m_CateRow == null ? "" : m_CateRow[m_CateTable.Kay];
        }

        public ListViewData GetListView()
        {
            return m_List;
        }

        // 自定义字段（键 → 名称）加为表格列
        public void SetCustomInter(smap Field)
        {
            m_List.InstColumn(Field);
            UpData();
        }

        // 选类别：表格只显示该类别及其下级的行，根为全部
        private void OnCateSelect(smap Row)
        {
            // The root node has an empty key, so selecting it leaves no category selected.
            m_CateRow = Row[m_CateTable.Kay] == "" ? null : Row;
            vstring Kays = m_Cate.GetSelectedKay();
            // No keys clear the filter; otherwise only rows whose category column holds one of the
            // keys stay listed.
            if (Kays.size() == 0) m_List.DellFilter(m_CateTable.Kay);
            else m_List.SetFilter(new ColumnFilterItem(m_CateTable.Kay, Kays));
        }

        private void OnCateEdit(smap Row)
        {
            FormSimpEdit Form = new FormSimpEdit(Row == null ? "新增类别" : "修改类别");
            Form.Init(m_CateView);
            // Height grows with the view's lines, e.g. 3 lines give 3 × 36 + 48 = 156.
            Form.SetViewSize(360, m_CateView.LineList.size() * 36 + 48);
            if (Row != null) Form.SetData(Row);
            // Confirming saves under the row's key, or "" for a new category; on failure the
            // result is whatever ToastView.Show returns.
            Form.SetConfirmtCall(() => m_CateTable.SaveData(Form.GetData(), Row == null ? "" : Row[m_CateTable.Kay], s => true) || ToastView.Show(Form, "保存失败！"));
            if (Form.ShowWind(this)) UpCate();
        }

        private void OnCateDel()
        {
            if (m_CateRow == null || !MessageView.Confirm("是否删除类别 " + m_CateRow[m_CateTable.NameKay] + " ？")) return;
            if (!m_CateTable.DelData(m_CateRow, s => true))
            {
                ToastView.Show(this, "删除失败！");
                return;
            }
            UpCate();
        }
    }
}
