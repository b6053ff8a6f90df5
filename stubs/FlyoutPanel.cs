// DevExpress 替身：悬浮面板——在无边框顶层窗体中按 OwnerControl 与停靠方式显示面板内容；CloseOnOuterClick 时点到拥有者窗体即关闭
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.Win;

namespace DevExpress.Utils
{
    public class FlyoutPanel : Panel, IMessageFilter
    {
        private Form m_Form;

        public Control OwnerControl { get; set; }
        public FlyoutPanelOptions Options { get; } = new FlyoutPanelOptions();
        public event EventHandler<FlyoutPanelEventArgs> Hiding;

        public void ShowPopup() => ShowAt(Locate());
        /// <summary>
        /// Here Immediate and Owner are ignored and the plain borderless window opens at Location
        /// plus Offset; the DevExpress method shows a beak-shaped callout form.
        /// </summary>
        public void ShowBeakForm(Point Location, bool Immediate, Control Owner, Point Offset) => ShowAt(new Point(Location.X + Offset.X, Location.Y + Offset.Y));
        public void HideBeakForm() => HidePopup();

        public void HidePopup()
        {
            if (m_Form == null || !m_Form.Visible) return;
            Application.RemoveMessageFilter(this);
            Hiding?.Invoke(this, new FlyoutPanelEventArgs());
            m_Form.Hide();
        }

        // 鼠标在拥有者窗体上按下（抽屉外；其上另有模态对话框时不算）
        bool IMessageFilter.PreFilterMessage(ref Message Msg)
        {
            if (Options.CloseOnOuterClick && IsOwnerClick(Msg, OwnerControl?.FindForm())) HidePopup();
            return false;
        }

        // 鼠标在 Owner 窗体上按下，且其上没有别的模态对话框（HtmlContentPopup 同用）
        internal static bool IsOwnerClick(Message Msg, Form Owner)
        {
            return Msg.Msg == 0x201 && FromHandle(Msg.HWnd)?.FindForm() == Owner && !Application.OpenForms.Cast<Form>().Any(s => s.Modal && s != Owner);
        }

        // 按停靠方式在 OwnerControl 的屏幕范围内定位，缩进向内
        private Point Locate()
        {
            Rectangle Owner = OwnerControl == null ? Screen.PrimaryScreen.WorkingArea : OwnerControl.RectangleToScreen(OwnerControl.ClientRectangle);
            if (Width == 0) Width = Owner.Width;        // 宽或高为 0：占满拥有者的这一边
            if (Height == 0) Height = Owner.Height;
            int Left = Owner.Left + Options.HorzIndent, Right = Owner.Right - Width - Options.HorzIndent, MidX = Owner.Left + (Owner.Width - Width) / 2 + Options.HorzIndent;
            int Top = Owner.Top + Options.VertIndent, Bottom = Owner.Bottom - Height - Options.VertIndent, MidY = Owner.Top + (Owner.Height - Height) / 2 + Options.VertIndent;
            switch (Options.AnchorType)
            {
                case PopupToolWindowAnchor.Top: return new Point(MidX, Top);
                case PopupToolWindowAnchor.TopRight: return new Point(Right, Top);
                case PopupToolWindowAnchor.Left: return new Point(Left, MidY);
                case PopupToolWindowAnchor.Right: return new Point(Right, MidY);
                case PopupToolWindowAnchor.Bottom: return new Point(MidX, Bottom);
                case PopupToolWindowAnchor.Center: return new Point(MidX, MidY);
                default: return new Point(Left, Top);
            }
        }

        private void ShowAt(Point Location)
        {
            if (m_Form == null)
            {
                m_Form = new Form { FormBorderStyle = FormBorderStyle.None, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual };
                m_Form.Controls.Add(this);
            }
            this.Location = Point.Empty;
            m_Form.ClientSize = Size;
            m_Form.Location = Location;
            if (m_Form.Visible) return;
            Form Owner = OwnerControl?.FindForm();
            if (Owner != null && Owner != m_Form) m_Form.Show(Owner);
            else m_Form.Show();
            Application.AddMessageFilter(this);
        }

        protected override void Dispose(bool disposing)
        {
            Form Popup = m_Form;
            m_Form = null;
            Application.RemoveMessageFilter(this);
            if (disposing && Popup != null)
            {
                Popup.Controls.Remove(this);
                Popup.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    public class FlyoutPanelOptions
    {
        public bool CloseOnOuterClick { get; set; } = true;
        /// <summary>
        /// Stored but never read, so the panel shows and hides at once; DevExpress animates by this
        /// setting.
        /// </summary>
        public PopupToolWindowAnimation AnimationType { get; set; }
        public PopupToolWindowAnchor AnchorType { get; set; } = PopupToolWindowAnchor.Top;
        public int VertIndent { get; set; }
        public int HorzIndent { get; set; }
    }

    public class FlyoutPanelControl : Panel
    {
        public FlyoutPanel FlyoutPanel { get; set; }
    }

    public class FlyoutPanelEventArgs : EventArgs { }
}
