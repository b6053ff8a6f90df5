/*
 * Multi-line variant of FieldEdit with a vertical scroll bar. Typing rules, change reporting and
 * value handling are inherited unchanged.
 */
using System.Windows.Forms;

namespace ModuViewBind
{
    // 多行文本字段
    public class FieldMemo : FieldEdit
    {
        public FieldMemo(string Name, string Kay) : base(Name, Kay)
        {
        }

        public override Control CreateField(LayoutBind Bind)
        {
            TextBox Edit = (TextBox)base.CreateField(Bind);
            Edit.Multiline = true;
            Edit.ScrollBars = ScrollBars.Vertical;
            return Edit;
        }
    }
}
