/*
 * Keeps one static waiting window shared by all callers. Show creates it only if none exists and a
 * form is visible, Hide closes and clears it, and SetDescription replaces its label text. An
 * instance only calls Show when constructed and Hide when disposed, so nested using blocks share
 * one window and the first Dispose closes it for all of them.
 */
using System;
using System.Windows.Forms;
using ModuClientView;

namespace ModuViewBox
{
    // 等待提示：耗时操作前 Show，结束后 Hide；using (new WaitView(this)) 同样
    public class WaitView : IDisposable
    {
        private static Form m_Form;

        public WaitView(Control Owner)
        {
            Show(Owner);
        }

        public static void Show(Control Owner)
        {
            if (m_Form != null || !MessageView.IsUser()) return;
            m_Form = new Form() { Text = "请稍候", FormBorderStyle = FormBorderStyle.FixedToolWindow, ControlBox = false, ShowInTaskbar = false, StartPosition = FormStartPosition.CenterParent, Width = 240, Height = 90 };
            m_Form.Controls.Add(new Label() { Text = "正在处理，请稍候…", Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter });
            m_Form.Show(Owner.FindForm());
            // Refresh paints the window right away, so the text appears before the caller
            // continues on the UI thread.
            m_Form.Refresh();
        }

        // 前台页面
        public static void Show(IFormShow Owner)
        {
            Show(Owner.GetShowView());
        }

        // 提示文字（如进度）
        public static void SetDescription(string Text)
        {
            if (m_Form == null) return;
            // The label is the window's only control.
            m_Form.Controls[0].Text = Text;
            m_Form.Refresh();
        }

        public static void Hide()
        {
            if (m_Form == null) return;
            m_Form.Close();
            m_Form = null;
        }

        public void Dispose()
        {
            Hide();
        }
    }
}
