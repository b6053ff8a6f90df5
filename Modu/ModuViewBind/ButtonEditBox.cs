/*
 * Panel that pairs a read-only text box with a "…" button. Clicking the button, or double-clicking
 * the text, runs the edit callback on the current value, and a non-null result becomes the new
 * value. The text box shows what the display callback makes of the value, not the raw value.
 * ValueChanged fires only when the stored value really differs.
 */
using System;
using System.Windows.Forms;

namespace ModuViewBind
{
    // 只读文本加按钮：按钮弹窗改值，文本显示值的说明
    public class ButtonEditBox : Panel
    {
        private TextBox m_Text = new TextBox() { Dock = DockStyle.Fill, ReadOnly = true };
        private string m_Value = "";
        private Func<string, string> m_Edit;     //弹窗编辑，取消返回 null
        private Func<string, string> m_Display;  //显示文本

        public event Action<string> ValueChanged;

        public ButtonEditBox(Func<string, string> Edit, Func<string, string> Display)
        {
            m_Edit = Edit;
            m_Display = Display;
            Height = 24;
            Button Open = new Button() { Text = "…", Dock = DockStyle.Right, Width = 30 };
            // A null result from the edit callback means cancel and leaves the value as it was.
            Open.Click += (s, e) => { string Result = m_Edit(m_Value); if (Result != null) Value = Result; };
            m_Text.DoubleClick += (s, e) => Open.PerformClick();
            Controls.Add(m_Text);
            Controls.Add(Open);
        }

        public string Value
        {
            get { return m_Value; }
            set
            {
                string Old = m_Value;
                // Null is stored as an empty string, so Value is never null.
                m_Value = value ?? "";
                m_Text.Text = m_Display(m_Value);
                // The display text is refreshed even when the value is unchanged, but the event is
                // raised only on a real change.
                if (Old != m_Value && ValueChanged != null) ValueChanged(m_Value);
            }
        }

        // 选项变化后刷新显示
        public void UpText()
        {
            m_Text.Text = m_Display(m_Value);
        }
    }
}
