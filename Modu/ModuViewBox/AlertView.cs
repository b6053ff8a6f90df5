/*
 * Shows a small always-on-top notice window owned by a form, placed either at the owner's lower
 * right or at its centre. Clicking the text closes the window and calls OnClick with ClickData.
 * Bottom notices also close themselves after 5 seconds. When no form is visible, the title and
 * content go to standard error instead.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ModuViewBox
{
    // 通知提醒：主窗体底部（5 秒后关闭）或中央的小窗，点击时回调
    public static class AlertView
    {
        public enum ShowType
        {
            Bottom,
            Center,
        }

        public enum IconType
        {
            System,
            Personal,
        }

        public class ViewStyle
        {
            public ShowType Show;
            public IconType Icon;
            public Action<object> OnClick;
            public object ClickData;
        }

        public static void Show(Form Owner, string Title, string Content, ViewStyle Style)
        {
            if (!MessageView.IsUser())
            {
                Console.Error.WriteLine(Title + " " + Content);
                return;
            }
            // The title prefix depends on whether the notice is a system one.
            Form Alert = new Form() { Text = (Style.Icon == IconType.System ? "系统通知：" : "通知：") + Title, FormBorderStyle = FormBorderStyle.FixedToolWindow, ShowInTaskbar = false, TopMost = true, StartPosition = FormStartPosition.Manual, Size = new Size(320, 160) };
            Label Info = new Label() { Text = Content, Dock = DockStyle.Fill, Padding = new Padding(10) };
            Info.Click += (s, e) =>
            {
                Alert.Close();
                if (Style.OnClick != null) Style.OnClick(Style.ClickData);
            };
            Alert.Controls.Add(Info);
            Rectangle Area = Owner.Bounds;
            // For an owner at (0,0) sized 800x600, Center gives (240,220) and Bottom gives
            // (470,430), which is 10 pixels in from the lower-right corner.
            Alert.Location = Style.Show == ShowType.Center ? new Point(Area.Left + (Area.Width - Alert.Width) / 2, Area.Top + (Area.Height - Alert.Height) / 2) : new Point(Area.Right - Alert.Width - 10, Area.Bottom - Alert.Height - 10);
            if (Style.Show == ShowType.Bottom)
            {
                Timer Close = new Timer() { Interval = 5000 };
                // The timer disposes itself on its first tick, so it fires only once.
                Close.Tick += (s, e) => { Close.Dispose(); Alert.Close(); };
                Close.Start();
            }
            Alert.Show(Owner);
        }
    }
}
