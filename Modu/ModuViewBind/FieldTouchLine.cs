using System.Drawing;
using System.Windows.Forms;

namespace ModuViewBind
{
    // 分隔线：给定粗细的灰线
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
            return new Panel() { Height = m_Width, BackColor = Color.LightGray };
        }
    }
}
