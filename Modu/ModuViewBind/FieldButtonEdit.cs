/*
 * Field whose value is edited through an IFieldEditor. The ButtonEditBox calls ShowEdit to get a
 * new value and GetText to render it. Each real change of the box value goes through OnChanged.
 * Loading applies only when the data holds the key, and reading returns the raw value under the
 * key.
 */
using System;
using System.Windows.Forms;
using ModuBase;

namespace ModuViewBind
{
    // 按钮编辑字段：按钮弹出编辑器改值
    public class FieldButtonEdit : FieldBind
    {
        private IFieldEditor m_Editor;

        public FieldButtonEdit(string Name, string Kay, IFieldEditor Editor, Action<FieldEvent, string> Changed = null)
        {
            this.Name = Name;
            this.Kay = Kay;
            m_Editor = Editor;
            m_Changed = Changed;
        }

        public override Control CreateField(LayoutBind Bind)
        {
            ButtonEditBox Edit = new ButtonEditBox(m_Editor.ShowEdit, m_Editor.GetText);
            Edit.ValueChanged += Value => OnChanged(Bind, Value);
            return Edit;
        }

        public override void SetControlData(LayoutBind Bind, Control control, smap data)
        {
            if (data.find(Kay)) ((ButtonEditBox)control).Value = data[Kay];
        }

        public override smap GetControlData(LayoutBind Bind, Control control)
        {
            return new smap(Kay, ((ButtonEditBox)control).Value);
        }
    }
}
