using System.Drawing;
using System.Windows.Forms;

namespace ModuControl
{
    // 界面尺寸按 96 DPI 设计，不缩放，原样返回
    public static class LayoutScaleDPI
    {
        public static int GetScaleHeight(int Height)
        {
            return Height;
        }

        public static int GetScaleWidth(int Width)
        {
            return Width;
        }

        public static Size GetScaleSize(Size Size)
        {
            return Size;
        }

        public static Padding GetScalePadding(Padding Padding)
        {
            return Padding;
        }
    }
}
