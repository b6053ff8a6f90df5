/*
 * A borderless, topmost popup form shown just under a control. ShowPopup positions and shows it,
 * registers a message filter and gives focus back to the control. HideView hides it and removes
 * the filter. While the popup is shown, a left-button press outside its bounds hides it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ModuClientView;

namespace ModuClientControl
{
    // 贴在控件下方的无边框弹出窗，焦点留在控件上（内容由子类放入 m_Form）；在窗外按下鼠标即关闭
    public class PopupView : IMessageFilter
    {
        public enum Location
        {
            BottomLeft = 0,
        }

        protected Form m_Form = new Form() { FormBorderStyle = FormBorderStyle.None, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual, TopMost = true, Size = new Size(480, 260) };

        public void ShowPopup(IBaseHtmlInfo View, Control Owner, Control Content, Location Posit)
        {
            Point Point = Owner.PointToScreen(Point.Empty);
            Rectangle Area = Screen.FromControl(Owner).WorkingArea;
            // E.g. owner bottom at 900, work area bottom at 1000 and popup height 260 give
            // min(900, 740) = 740, so the popup moves up over the owner.
            m_Form.Location = new Point(Point.X, Math.Min(Point.Y + Owner.Height, Area.Bottom - m_Form.Height));   //下方放不下时贴屏幕底边
            m_Form.Show(Owner.FindForm());
            Application.AddMessageFilter(this);
            // Focus goes back to the owner so that typing continues there.
            Owner.Focus();
        }

        public bool IsPopupShow()
        {
            return m_Form.Visible;
        }

        public void HideView(bool Result)
        {
            m_Form.Hide();
            Application.RemoveMessageFilter(this);
        }

        bool IMessageFilter.PreFilterMessage(ref Message Msg)
        {
            // Returning false lets the click still reach its target, so the click that closes the
            // popup also acts.
            if (Msg.Msg == 0x201 && !m_Form.Bounds.Contains(Control.MousePosition)) HideView(false);   //WM_LBUTTONDOWN
            return false;
        }
    }
}
