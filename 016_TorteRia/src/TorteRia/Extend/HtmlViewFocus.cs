/*
 * Keeps keyboard input aimed at one default field of an HtmlContentControl. SetDefaultFocus
 * records the field key and hooks KeyDown and KeyPress. Backspace and Delete edit the field text
 * on KeyDown, printable characters are appended on KeyPress, and every KeyDown moves focus back to
 * the field. The field is either a named child control or a DataContext property, and each text
 * change is followed by RefreshDataContext.
 */
using DevExpress.XtraEditors;
using ModuBase;
using ModuClientView;
using ModuControl;
using System;
using System.Windows.Forms;

namespace TorteRia.Extend
{
    public class HtmlViewFocus
    {
        private HtmlContentControl m_HtmlView;

        public HtmlViewFocus(HtmlContentControl View)
        {
            m_HtmlView = View;
        }

        private string m_FieldKay = "";

        public void SetDisableIme()
        {
            m_HtmlView.ImeMode = ImeMode.Disable;
        }

        public void SetDisableFocus()
        {
            m_HtmlView.AllowFocus = false;
        }

        /// <summary>
        /// A named child control gets focus directly. Otherwise the control opens its in-place
        /// editor for that field and, if an editor opened, clears its selection.
        /// </summary>
        public void SetControlFocus(string Field)
        {
            Control EditCtrl = FindControl(Field);
            if (EditCtrl != null)
            {
                EditCtrl.Focus();
            }
            else
            {
                m_HtmlView.ShowEditor(Field);
                if(m_HtmlView.ActiveEditor != null)
                {
                    m_HtmlView.ActiveEditor.DeselectAll();
                }
            }
        }

        /// <summary>
        /// Removing each handler before adding it keeps it attached only once across repeated
        /// calls.
        /// </summary>
        public void SetDefaultFocus(string Kay)
        {
            m_FieldKay = Kay;
            m_HtmlView.KeyDown -= OnViewKeyDownEvent;
            m_HtmlView.KeyDown += OnViewKeyDownEvent;
            m_HtmlView.KeyPress-=OnViewKeyPressEvent;
            m_HtmlView.KeyPress+=OnViewKeyPressEvent;
        }

        /// <summary>
        /// Searches only direct children, skipping unnamed ones, and returns the first whose Name
        /// equals Kay, or null.
        /// </summary>
        private Control FindControl(string Kay)
        {
            for (int i = 0; i < m_HtmlView.Controls.Count; i++)
            {
                Control Ctrl = m_HtmlView.Controls[i];
                if (sys.IsNullOrEmpty(Ctrl.Name)) continue;
                if (Ctrl.Name == Kay) return Ctrl;
            }
            return null;
        }

        /// <summary>
        /// Whitespace includes tab and carriage return, so Tab and Enter are appended too. Control
        /// characters such as backspace fail this test and are left to KeyDown.
        /// </summary>
        private bool IsString(char Char)
        {
            if ((char.IsLetterOrDigit(Char) || char.IsSymbol(Char) || char.IsPunctuation(Char)) || char.IsWhiteSpace(Char)) return true;
            return false;
        }

        /// <summary>
        /// A non-zero KeyChar is appended. Otherwise Backspace drops the last character and Delete
        /// drops the first, so "abc" gives "ab" or "bc". Empty text comes back unchanged.
        /// </summary>
        private string GetText(string Text, char KeyChar, Keys KeyCode)
        {
            if(KeyChar != (char)0)
            {
                return Text + KeyChar.ToString();
            }
            else if(KeyCode == Keys.Back&& Text!="")
            {
                return Text.Remove(Text.Length - 1,1);
            }
            else if(KeyCode == Keys.Delete&& Text != "")
            {
                return Text.Remove(0,1);
            }
            return Text;
        }

        private void SetControlText(char KeyChar,Keys KeyCode)
        {
            Control Ctrl = FindControl(m_FieldKay);
            if(Ctrl != null)
            {
                string NewValue = ModuControl.ControlData.GetText(Ctrl);
                ModuControl.ControlData.SetText(Ctrl, GetText(NewValue,KeyChar,KeyCode));
                m_HtmlView.RefreshDataContext();
            }
            else
            {
                // With no matching child control, a null DataContext or a null field value leaves
                // everything unchanged.
                if(m_HtmlView.DataContext != null)
                {
                    object Field=m_HtmlView.GetFieldValue(m_FieldKay);
                    if (Field != null)
                    {
                        m_HtmlView.SetFieldValue(m_FieldKay, GetText(Field.ToString(), KeyChar, KeyCode));
                        m_HtmlView.RefreshDataContext();
                    }
                }
            }
        }

        private void OnViewKeyDownEvent(object sender, KeyEventArgs e)
        {
            if(e.KeyCode==Keys.Back|| e.KeyCode == Keys.Delete)
            {
                SetControlText((char)0, e.KeyCode);
            }
            SetControlFocus(m_FieldKay);
        }

        private void OnViewKeyPressEvent(object sender, KeyPressEventArgs e)
        {
            if (!IsString(e.KeyChar)) return;

            SetControlText(e.KeyChar,Keys.None);
        }

    }
}
