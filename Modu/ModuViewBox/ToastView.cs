/*
 * Shows a borderless dark popup sized to its text, centred on the active form or on the primary
 * screen's working area when none is active. A timer closes it after two seconds. The method
 * returns false in every case, including when the text goes to standard error because no form is
 * visible.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ModuViewBox
{
    // 短暂提示：两秒后自动关闭；返回 false 以便 return ToastView.Show(...)
    public static class ToastView
    {
        public static bool Show(object Owner, string Text)
        {
            if (!MessageView.IsUser())
            {
                Console.Error.WriteLine(Text);
                return false;
            }
            Form Active = Form.ActiveForm;
            Form Toast = new Form() { FormBorderStyle = FormBorderStyle.None, ShowInTaskbar = false, TopMost = true, StartPosition = FormStartPosition.Manual, BackColor = Color.FromArgb(64, 64, 64) };
            Label Info = new Label() { Text = Text, AutoSize = true, ForeColor = Color.White, Padding = new Padding(16, 10, 16, 10) };
            Toast.Controls.Add(Info);
            // The label's preferred size already includes its padding, so the form fits the text
            // exactly.
            Toast.ClientSize = Info.PreferredSize;
            Rectangle Area = Active == null ? Screen.PrimaryScreen.WorkingArea : Active.Bounds;
            Toast.Location = new Point(Area.Left + (Area.Width - Toast.Width) / 2, Area.Top + (Area.Height - Toast.Height) / 2);
            Timer Close = new Timer() { Interval = 2000 };
            // The timer is disposed only once closing has actually disposed the form; until then
            // it retries on every tick.
            Close.Tick += (s, e) => { Toast.Close(); if (Toast.IsDisposed) Close.Dispose(); };   //有模态框时 Mono 不关，两秒后再试
            Close.Start();
            Toast.Show(Active);
            return false;
        }
    }
}
