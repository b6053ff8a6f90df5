/*
 * A FormSimpHandle whose view holds one list field, "List", with an optional query bar between
 * toolbar and list. SetQueryView must come before GetQueryData, as m_Query starts null.
 */
using System.Windows.Forms;
using ModuBase;
using ModuControl;
using ModuViewBind;

namespace ModuViewForm
{
    // 列表窗体：工具栏、可选的查询栏、一张表格，右侧可有明细视图
    public class FormSimpList : FormSimpHandle
    {
        private QueryViewBind m_Query;

        public FormSimpList(string Title) : base(Title)
        {
        }

        public void Init(MenuBind Menu)
        {
            ViewBind View = new ViewBind();
            View.AddField(new FieldListView("List", null));
            Init(View, Menu);
        }

        public ListViewData GetListView()
        {
            return GetListView("List");
        }

        // 查询栏放在工具栏下
        public void SetQueryView(QueryViewBind Query)
        {
            m_Query = Query;
            Control Bar = Query.GetControl();
            Bar.Dock = DockStyle.Top;
            Controls.Add(Bar);
            // Moving the bar just before the toolbar makes the toolbar dock first at the top and
            // the bar right under it; e.g. body, right box, toolbar, bar become body, right box,
            // bar, toolbar.
            Controls.SetChildIndex(Bar, Controls.Count - 2);
        }

        public smap GetQueryData()
        {
            return m_Query.GetData();
        }
    }
}
