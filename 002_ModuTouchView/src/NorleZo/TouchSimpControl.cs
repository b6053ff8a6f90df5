/*
 * Hosts a white, borderless panel for touch views and routes key presses. On each WM_KEYDOWN, the
 * registered key callback sees the key first and can consume it by returning true. Otherwise the
 * KeepFocus helper, if one is set, receives the key before normal processing. SetKeepFocus must be
 * called before Load for the helper to be activated on load.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using ModuBase;

namespace NorleZo
{
    partial class TouchSimpControl : XtraUserControl
    {
        private const int WM_KEYDOWN = 0x0100;

        TouchHtmlKeyEvent OnKeyEvent = null;
        KeepFocus m_KeepFocus = null;
        public TouchSimpControl()
        {
            InitializeComponent();
        }

        private void TouchSimpControl_Load(object sender, EventArgs e)
        {
            InitFocus();
        }

        public Control GetPanelView()
        {
            return PaneList;
        }

        public void SetBackColor(string Color)
        {
            // ColorTranslator.FromHtml accepts HTML forms such as #RRGGBB or a named color.
            this.PaneList.BackColor = ColorTranslator.FromHtml(Color);
        }

        private void InitFocus()
        {
            if (m_KeepFocus != null) m_KeepFocus.SetActive();
        }

        public void SetKeyEvent(TouchHtmlKeyEvent Call)
        {
            OnKeyEvent = Call;
        }

        public void SetKeepFocus(string Kay)
        {
            m_KeepFocus = new KeepFocus(this,Kay);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (msg.Msg == WM_KEYDOWN && OnKeyEvent!=null)
            {
                if (OnKeyEvent(keyData)) return true;
            }

            if (msg.Msg == WM_KEYDOWN)
            {
                if (m_KeepFocus != null) m_KeepFocus.SetFocus(keyData);
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
