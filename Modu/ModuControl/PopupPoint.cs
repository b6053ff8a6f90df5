/*
 * Places a popup centred horizontally on the active form, or on the primary screen's working area,
 * with its bottom edge on that area's bottom.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ModuControl
{
    // 弹出框的屏幕位置：按当前窗体（没有时按屏幕工作区）
    public static class PopupPoint
    {
        public static Point GetHotPoint(PopupLocation Location, Size Size)
        {
            Rectangle Area = Form.ActiveForm == null ? Screen.PrimaryScreen.WorkingArea : Form.ActiveForm.Bounds;
            return new Point(Area.Left + (Area.Width - Size.Width) / 2, Area.Bottom - Size.Height);
        }
    }
}
