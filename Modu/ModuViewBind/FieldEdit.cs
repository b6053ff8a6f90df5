/*
 * Text box field. The type either restricts which characters can be typed (ASCII letters and
 * digits, integers, decimals) or makes the box read-only. An optional display map shows a name
 * while the underlying key is kept in the control's Tag. Changes reach OnChanged only when the
 * value differs from the last one reported. Text set while the box is unfocused reports at once,
 * and typing reports when focus leaves.
 */
using System;
using System.Windows.Forms;
using ModuBase;

namespace ModuViewBind
{
    // 文本字段
    public class FieldEdit : FieldBind
    {
        public enum TextType
        {
            String,
            InputText,
            QWER,       //字母数字
            Int,
            Numeric,
            Money,
            Readonly,
        }

        private TextType m_Type = TextType.String;
        private smap m_Display = null;   //值的显示（只读）

        public FieldEdit(string Name, string Kay)
        {
            this.Name = Name;
            this.Kay = Kay;
        }

        public FieldEdit(string Name, string Kay, TextType Type) : this(Name, Kay)
        {
            m_Type = Type;
        }

        // 只读，显示值对应的名称
        public FieldEdit(string Name, string Kay, smap Display) : this(Name, Kay, TextType.Readonly)
        {
            m_Display = Display;
        }

        public FieldEdit(string Name, string Kay, Action<FieldEvent, string> Changed) : this(Name, Kay)
        {
            m_Changed = Changed;
        }

        public override Control CreateField(LayoutBind Bind)
        {
            // Tag starts empty, so a display-mapped field reads "" before its first load.
            TextBox Edit = new TextBox() { ReadOnly = m_Type == TextType.Readonly, Tag = "" };
            // Control characters such as backspace always pass, and IsInput decides for the rest.
            Edit.KeyPress += (s, e) => e.Handled = !char.IsControl(e.KeyChar) && !IsInput(e.KeyChar);
            string Last = "";
            Action Fire = () => { string Value = GetValue(Edit); if (Value != Last) { Last = Value; OnChanged(Bind, Value); } };
            // While the box has focus the user is typing, so the report waits for Leave.
            Edit.TextChanged += (s, e) => { if (!Edit.Focused) Fire(); };
            Edit.Leave += (s, e) => Fire();
            return Edit;
        }

        private bool IsInput(char Char)
        {
            switch (m_Type)
            {
                // Char < 128 limits QWER to ASCII letters and digits.
                case TextType.QWER: return Char < 128 && char.IsLetterOrDigit(Char);
                // Only single characters are checked, not their position or how often they occur.
                case TextType.Int: return char.IsDigit(Char) || Char == '-';
                case TextType.Numeric:
                case TextType.Money: return char.IsDigit(Char) || Char == '-' || Char == '.';
                default: return true;
            }
        }

        private string GetValue(Control Edit)
        {
            // With a display map, Text holds the name, so the value comes from Tag.
            return m_Display == null ? Edit.Text : (string)Edit.Tag;
        }

        public override void SetControlData(LayoutBind Bind, Control control, smap data)
        {
            if (!data.find(Kay)) return;
            // Tag always gets the raw value, and Text falls back to it when the map has no entry.
            // For example, map 1→Open with value 2 shows "2".
            control.Tag = data[Kay];
            control.Text = m_Display == null ? data[Kay] : m_Display.Get(data[Kay], data[Kay]);
        }

        public override smap GetControlData(LayoutBind Bind, Control control)
        {
            return new smap(Kay, GetValue(control));
        }
    }
}
