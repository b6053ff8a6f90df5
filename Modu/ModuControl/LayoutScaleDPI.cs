using System.Drawing;
using System.Windows.Forms;

namespace ModuControl
{
    // 按屏幕 DPI 缩放界面尺寸
    public static class LayoutScaleDPI
    {
        private static float m_Scale = 1;  //缩放比例，96 DPI 为 1

        private static int Scale(int Value)
        {
            return (int)(Value * m_Scale);
        }

        public static int GetScaleHeight(int Height)
        {
            return Scale(Height);
        }

        public static Size GetScaleSize(Size Size)
        {
            return new Size(Scale(Size.Width), Scale(Size.Height));
        }

        public static Padding GetScalePadding(Padding Padding)
        {
            return new Padding(Scale(Padding.Left), Scale(Padding.Top), Scale(Padding.Right), Scale(Padding.Bottom));
        }
    }
}
