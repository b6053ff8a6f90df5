using System.Drawing;
using System.Windows.Forms;
using ModuClientView;

namespace ModuClientControl
{
    // 贴在控件下方的无边框弹出窗，焦点留在控件上（内容由子类放入 m_Form）
    public class PopupView
    {
        public enum Location
        {
            BottomLeft = 0,
        }

        protected Form m_Form = new Form() { FormBorderStyle = FormBorderStyle.None, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual, TopMost = true, Size = new Size(480, 260) };

        public void ShowPopup(IBaseHtmlInfo View, Control Owner, Control Content, Location Posit)
        {
            Point Point = Owner.PointToScreen(Point.Empty);
            m_Form.Location = new Point(Point.X, Point.Y + Owner.Height);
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
