/*
 * Vertical record field using a VListViewData, stored in the control's Tag for
 * LayoutBind.GetFieldVListView. It is NoData. Data arrives through SetControlSource, which shows
 * only the first of the given rows, or an empty record when there are none.
 */
using System;
using System.Windows.Forms;
using ModuBase;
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

        // 数据源的首行为记录（如单据编辑右侧的主单信息）
        public override void SetControlSource(LayoutBind Bind, Control control, vmap data)
        {
            ((VListViewData)control.Tag).SetData(data.GetTop() ?? new smap());
        }
    }
}
