/*
 * Divider field: a Panel with a light gray strip docked at its top, as tall in pixels as the given
 * width. It is NoData and has no key.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ModuViewBind
{
    // 分隔线：行顶给定粗细的灰线
    public class FieldTouchLine : FieldBind
    {
        private int m_Width;

        public FieldTouchLine(int Width)
        {
            NoData = true;
            m_Width = Width;
        }

        public override Control CreateField(LayoutBind Bind)
        {
            Panel Cell = new Panel();
            Cell.Controls.Add(new Panel() { Dock = DockStyle.Top, Height = m_Width, BackColor = Color.LightGray });
            return Cell;
        }
    }
}
