using System;
using System.Windows.Forms;
using ModuControl;

namespace ModuViewBind
{
    // 纵向表格字段
    public class FieldVListView : FieldBind
    {
        private Action<string, VListViewData> m_Create;

        public FieldVListView(string Kay, Action<string, VListViewData> Create)
        {
            this.Kay = Kay;
            NoData = true;
            m_Create = Create;
        }

        public override Control CreateField(LayoutBind Bind)
        {
            VListViewData List = new VListViewData();
            m_Create(Kay, List);
            Control Result = List.GetControl();
            Result.Tag = List;
            return Result;
        }
    }
}
