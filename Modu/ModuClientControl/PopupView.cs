using System.Drawing;
using System.Windows.Forms;
using ModuClientView;

namespace ModuClientControl
{
    // 贴在控件旁的无边框弹出窗，不抢输入焦点
    public class PopupView
    {
        public enum Location
        {
            BottomLeft = 0,
            TopLeft = 1,
        }

        protected Form m_Form = new Form() { FormBorderStyle = FormBorderStyle.None, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual, TopMost = true, Size = new Size(480, 260) };

        public void ShowPopup(IBaseHtmlInfo View, Control Owner, Control Content, Location Posit)
        {
            if (Content != null) { Content.Dock = DockStyle.Fill; m_Form.Controls.Add(Content); }
            Point Point = Owner.PointToScreen(Point.Empty);
            m_Form.Location = Posit == Location.BottomLeft ? new Point(Point.X, Point.Y + Owner.Height) : new Point(Point.X, Point.Y - m_Form.Height);
            m_Form.Show(Owner.FindForm());
            Owner.Focus();
        }

        public bool IsPopupShow()
        {
            return m_Form.Visible;
        }

        public void HideView(bool Result)
        {
            m_Form.Hide();
        }
    }
}
