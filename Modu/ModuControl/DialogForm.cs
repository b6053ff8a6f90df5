/*
 * Builds a fixed-size modal dialog with an OK/Cancel bar docked at the bottom; content added
 * through AddView fills the rest. OK closes the dialog only when Confirm is unset or returns true.
 * Cancel closes it through its own DialogResult or the Escape key.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ModuViewBox;

namespace ModuControl
{
    // 模态对话框：内容加确定、取消；Confirm 为确定前的检查
    public class DialogForm : Form
    {
        public Func<bool> Confirm = null;

        public DialogForm(string Title, int Width, int Height)
        {
            Text = Title;
            ClientSize = new Size(Width, Height);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            Button Accept = new Button() { Text = "确定", Dock = DockStyle.Right };
            Button Cancel = new Button() { Text = "取消", Dock = DockStyle.Right, DialogResult = DialogResult.Cancel };
            // Setting DialogResult on a modal form closes it; leaving it unset keeps the dialog
            // open when Confirm returns false.
            Accept.Click += (s, e) => { if (Confirm == null || Confirm()) DialogResult = DialogResult.OK; };
            Panel Bottom = new Panel() { Dock = DockStyle.Bottom, Height = 32, Padding = new Padding(4) };
            Bottom.Controls.Add(Accept);
            Bottom.Controls.Add(Cancel);
            Controls.Add(Bottom);
            AcceptButton = Accept;
            CancelButton = Cancel;
        }

        // 弹出，确定返回 true；没有用户操作时（无可见窗体）不弹，返回 false
        public bool ShowWind(IWin32Window Owner)
        {
            return MessageView.IsUser() && ShowDialog(Owner) == DialogResult.OK;
        }

        // 内容占满按钮栏以上
        public void AddView(Control View)
        {
            View.Dock = DockStyle.Fill;
            Controls.Add(View);
            // BringToFront makes Fill docking apply last, so the content takes only the space
            // above the bottom bar.
            View.BringToFront();
        }
    }
}
