/*
 * Keeps keyboard focus on one named control inside a user control. The target is found by name on
 * first use and cached once found. SetActive focuses it directly. SetFocus sends a keystroke to it
 * unless the user is already typing in another editor, and adds a digit or letter to the target's
 * text so the first key is not lost.
 */
using DevExpress.XtraEditors;
using System.Linq;
using System.Windows.Forms;

namespace TorteRia
{
    class KeepFocus
    {
        UserControl m_FormView;
        string m_Name;
        Control m_Control = null;

        public KeepFocus(UserControl Control, string Name)
        {
            m_FormView = Control;
            m_Name = Name;
        }

        /// <summary>
        /// Walks down the chain of children that contain focus. It returns the first text or button
        /// editor it reaches, or else the control that has no focused child.
        /// </summary>
        Control GetActive(Control Control)
        {
            if (Control is TextEdit) return Control;
            if (Control is ButtonEdit) return Control;

            for (int i = 0; i < Control.Controls.Count; i ++)
            {
                if (!Control.Controls[i].ContainsFocus) continue;
                return GetActive(Control.Controls[i]);
            }
            return Control;
        }

        /// <summary>
        /// Depth-first search that returns the first control whose Name matches, starting with the
        /// root itself; returns null if none matches.
        /// </summary>
        Control FindControl(Control Control, string Name)
        {
            if (Control.Name == Name) return Control;
            else
            {
                for (int i = 0; i < Control.Controls.Count; i++)
                {
                    Control obj = FindControl(Control.Controls[i], Name);
                    if (obj != null) return obj;
                }
                return null;
            }
        }

        string GetKeyChar(Keys KeyCode)
        {
            // Maps top-row and keypad digits to "0"-"9" and letters to lower case. For example,
            // Keys.D7 gives '0'+7 = "7" and Keys.C gives 'a'+2 = "c". Every other key gives "".
            if (KeyCode >= Keys.D0 && KeyCode <= Keys.D9) return ((char)('0' + (KeyCode - Keys.D0))).ToString();
            if (KeyCode >= Keys.NumPad0 && KeyCode <= Keys.NumPad9) return ((char)('0' + (KeyCode - Keys.NumPad0))).ToString();
            if (KeyCode >= Keys.A && KeyCode <= Keys.Z) return ((char)('a' + (KeyCode - Keys.A))).ToString();
            return "";
        }
        public void SetActive()
        {
            // A failed lookup leaves m_Control null, so the search runs again on the next call.
            if (m_Control == null) m_Control = FindControl(m_FormView, m_Name);
            if (m_Control == null) return;
            if (m_Control.ContainsFocus) return;
            // A button with focus turned off would ignore Select and Focus, so it is allowed focus
            // first.
            if ( m_Control is SimpleButton)
            {
                ((m_Control as SimpleButton)).AllowFocus = true;
            }
            m_Control.Select();
            m_Control.Focus();
        }

        public void SetFocus(Keys KeyCode)
        {
            if (m_Control == null) m_Control = FindControl(m_FormView, m_Name);
            if (m_Control == null) return;
            if (m_Control.ContainsFocus) return;
            Control active = GetActive(m_FormView);
            // The user is already typing in an editor, and moving focus away would interrupt that
            // input.
            if (active is TextEdit) return;
            if (active is ButtonEdit) return;
            if (m_Control is TextEdit || m_Control is ButtonEdit)
            {
                string key = GetKeyChar(KeyCode);
                if ( key != "")
                {
                    TextEdit edit = (m_Control as TextEdit);
                    edit.Text += GetKeyChar(KeyCode);
                    // Puts the caret after the added character so further typing continues at the
                    // end.
                    edit.Select(edit.Text.Length, 0);
                }
            }
            m_Control.Focus();
        }
    }
}
