/*
 * Tree field. The callback configures a new TreeViewData under the field key, and the data object
 * is stored in the control's Tag for LayoutBind.GetFieldTreeView. The field carries no value, and
 * its data-source methods keep the base defaults.
 */
using System;
using System.Windows.Forms;
using ModuControl;

namespace ModuViewBind
{
    // 树字段
    public class FieldTreeView : FieldBind
    {
        private Action<string, TreeViewData> m_Create;

        public FieldTreeView(string Kay, Action<string, TreeViewData> Create)
        {
            this.Kay = Kay;
            NoData = true;
            m_Create = Create;
        }

        public override Control CreateField(LayoutBind Bind)
        {
            TreeViewData Tree = new TreeViewData();
            m_Create(Kay, Tree);
            Control Result = Tree.GetControl();
            Result.Tag = Tree;
            return Result;
        }
    }
}
