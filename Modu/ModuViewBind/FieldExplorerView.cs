/*
 * Image browser field. CreateField lets the callback configure a new ExplorerViewData, takes its
 * control and stores the data object in the control's Tag, where LayoutBind.GetFieldExplorerView
 * finds it. Rows go in and out through SetControlSource and GetControlSource, and as a NoData
 * field it stays out of GetData.
 */
using System;
using System.Windows.Forms;
using ModuBase;
using ModuControl;

namespace ModuViewBind
{
    // 图片浏览字段：数据经 SetFieldSource/GetFieldSource
    public class FieldExplorerView : FieldBind
    {
        private Action<string, ExplorerViewData> m_Create;

        public FieldExplorerView(string Name, string Kay, Action<string, ExplorerViewData> Create)
        {
            this.Name = Name;
            this.Kay = Kay;
            NoData = true;
            m_Create = Create;
        }

        public override Control CreateField(LayoutBind Bind)
        {
            ExplorerViewData View = new ExplorerViewData();
            m_Create(Kay, View);
            Control Result = View.GetControl();
            Result.Tag = View;
            return Result;
        }

        public override void SetControlSource(LayoutBind Bind, Control control, vmap data)
        {
            ((ExplorerViewData)control.Tag).SetData(data);
        }

        public override vmap GetControlSource(LayoutBind Bind, Control control)
        {
            return ((ExplorerViewData)control.Tag).GetData();
        }
    }
}
