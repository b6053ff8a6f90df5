/*
 * A FormViewBase whose 300-px left side is a tree built from the table's key and parent key with
 * the view's list columns; selecting a node opens its row for editing. Reloads set the tree data
 * directly, without ShowList's reselection.
 */
using System.Windows.Forms;
using ModuBase;
using ModuBind;
using ModuControl;
using ModuViewBind;

namespace ModuViewForm
{
    // 树形表维护：左侧按上级键排成树，右侧编辑
    public class FormViewTree : FormViewBase
    {
        private TreeViewData m_Tree = new TreeViewData();

        public FormViewTree(string Title) : base(Title)
        {
        }

        public void Init(ViewBind View, TableBind Table)
        {
            m_Tree.InstColumn(Table.Kay, Table.ParentKay, GetColumn(View));
            m_Tree.SetCallNodeSelect(ShowItem);
            Control Left = m_Tree.GetControl();
            Left.Width = 300;
            InitForm(View, Table, null, Left);
        }

        protected override void ShowData(vmap Data)
        {
            m_Tree.SetData(Data);
        }
    }
}
