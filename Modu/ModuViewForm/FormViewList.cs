/*
 * A FormViewBase whose left side is a 360-px list: selecting a row opens it in the edit area, and
 * reloads reselect the edited row. Columns are set before InitForm, which loads data at once.
 */
using System.Windows.Forms;
using ModuBase;
using ModuBind;
using ModuControl;
using ModuViewBind;

namespace ModuViewForm
{
    // 表维护：左侧表格，右侧编辑
    public class FormViewList : FormViewBase
    {
        private ListViewData m_List = new ListViewData();

        public FormViewList(string Title) : base(Title)
        {
        }

        public void Init(ViewBind View, TableBind Table)
        {
            InstColumn(m_List, View);
            m_List.SetCallRowSelect(ShowItem);
            Control Left = m_List.GetControl();
            Left.Width = 360;
            InitForm(View, Table, null, Left);
        }

        protected override void ShowData(vmap Data)
        {
            ShowList(m_List, Data);
        }

        // Kay 列为 1 的行（停用）默认不显示，工具栏"显示停用"切换
        public void SetSwitchDisable(string Kay)
        {
            // Rows pass this filter when the Kay column is "" or "0".
            ColumnFilterItem Filter = new ColumnFilterItem(Kay, new vstring("", "0"));
            ToolStripButton Item = new ToolStripButton("显示停用") { CheckOnClick = true };
            // Checked drops the filter to show all rows; unchecked restores it.
            Item.CheckedChanged += (s, e) => { if (Item.Checked) m_List.DellFilter(Kay); else m_List.SetFilter(Filter); };
            // m_MenuBind is only set by InitForm, so Init must run first.
            m_MenuBind.GetControl().Items.Add(Item);
            m_List.SetFilter(Filter);
        }

        public void ImportDialog(string Title, ImportBind Bind)
        {
            Bind.ShowImport(this, Title);
        }
    }
}
