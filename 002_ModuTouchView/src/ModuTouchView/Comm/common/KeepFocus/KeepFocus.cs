/*
 * Moves focus to a named control inside a UserControl and, for text editors, forwards a typed
 * letter or digit. The control is found by name with a depth-first search on first use and is
 * cached. SetActive focuses it and turns on AllowFocus for buttons. SetFocus backs off when the
 * target or another text or button editor already has focus; otherwise it appends the typed
 * character to a text target before focusing.
 */
using DevExpress.XtraEditors;
using System.Windows.Forms;

namespace NorleZo
{
    /// <summary>
    /// 回车聚焦类
    /// </summary>
    class KeepFocus
    {
        private UserControl m_FormView;
        private string m_Name;
        /// <summary>
        /// Cached result of the name search; while it is null, each call searches again.
        /// </summary>
        private Control m_Control;
        public KeepFocus(UserControl Control, string Name)
        {
            m_FormView = Control;
            m_Name = Name;
        }
        /// <summary>
        /// Follows the chain of children that contain focus down to the deepest one, stopping at
        /// the first TextEdit or ButtonEdit; it returns the control itself when no child holds
        /// focus.
        /// </summary>
        private Control GetActive(Control Control)
        {
            if (Control is TextEdit) return Control;
            else if (Control is ButtonEdit) return Control;
            else
            {
                for (int i = 0; i < Control.Controls.Count; i++)
                {
                    if (!Control.Controls[i].ContainsFocus) continue;
                    return GetActive(Control.Controls[i]);
                }
                return Control;
            }
        }
        /// <summary>
        /// A depth-first search that checks the root first and returns the first control whose Name
        /// matches, or null when none does.
        /// </summary>
        private Control FindControl(Control Control, string Name)
        {
            if (Control.Name == Name) return Control;
            else
            {
                for (int i = 0; i < Control.Controls.Count; i++)
                {
                    Control tTemp = FindControl(Control.Controls[i], Name);
                    if (tTemp != null) return tTemp;
                }
                return null;
            }
        }
        /// <summary>
        /// 获取自动输入框
        /// </summary>
        private string GetKeyChar(Keys KeyCode)
        {
            // Keys.D5 gives '0' + 5 = "5", NumPad3 gives "3" and Keys.C gives 'a' + 2 = "c",
            // always lowercase; any other key gives "".
            if (KeyCode >= Keys.D0 && KeyCode <= Keys.D9) return ((char)('0' + (KeyCode - Keys.D0))).ToString();
            else if (KeyCode >= Keys.NumPad0 && KeyCode <= Keys.NumPad9) return ((char)('0' + (KeyCode - Keys.NumPad0))).ToString();
            else if (KeyCode >= Keys.A && KeyCode <= Keys.Z) return ((char)('a' + (KeyCode - Keys.A))).ToString();
            else return "";
        }

        /// <summary>
        /// 设置激活
        /// </summary>
        public void SetActive()
        {
            if (m_Control == null) m_Control = FindControl(m_FormView, m_Name);
            if (m_Control == null) return;
            if (m_Control.ContainsFocus) return;
            // A SimpleButton with AllowFocus off would not take focus, so it is turned on before
            // Select and Focus.
            if (m_Control is SimpleButton)
            {
                (m_Control as SimpleButton).AllowFocus = true;        
            }
            m_Control.Select();
            m_Control.Focus();
        }

        /// <summary>
        /// 设置焦点
        /// </summary>
        public void SetFocus(Keys KeyCode)
        {
            if (m_Control == null) m_Control = FindControl(m_FormView, m_Name);
            if (m_Control == null) return;
            if (m_Control.ContainsFocus) return;
            Control tControl = GetActive(m_FormView);
            // A text or button editor that already has focus keeps the keystroke, so the target is
            // left alone.
            if (tControl is TextEdit) return;
            else if (tControl is ButtonEdit) return;
            if (m_Control is TextEdit || m_Control is ButtonEdit)
            {
                // Only letters and digits are forwarded; for other keys the target just receives
                // focus.
                string tChar = GetKeyChar(KeyCode);
                if (tChar != "")
                {
                    TextEdit tTextEdit = m_Control as TextEdit;
                    tTextEdit.Text += GetKeyChar(KeyCode);
                    // Moves the caret to the end so further typing goes after the added character.
                    tTextEdit.Select(tTextEdit.Text.Length, 0);
                }
            }
            m_Control.Focus();
        }
    }
}
