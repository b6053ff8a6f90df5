/*
 * Keeps one process-wide scale factor and multiplies sizes by it, truncating the result to whole
 * pixels.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ModuControl
{
    // 界面尺寸按 96 DPI 设计，按主窗体设的 DPI 比例缩放（未设为 1）
    public static class LayoutScaleDPI
    {
        private static SizeF m_Scale = new SizeF(1, 1);

        public static void SetScaleDPI(SizeF Scale)
        {
            m_Scale = Scale;
        }

        public static int GetScaleHeight(int Height)
        {
            // Truncates: 25 at scale 1.5 gives 37, not 38.
            return (int)(Height * m_Scale.Height);
        }

        public static int GetScaleWidth(int Width)
        {
            return (int)(Width * m_Scale.Width);
        }

        public static Size GetScaleSize(Size Size)
        {
            return new Size(GetScaleWidth(Size.Width), GetScaleHeight(Size.Height));
        }

        public static Padding GetScalePadding(Padding Padding)
        {
            // Left and right use the width factor; top and bottom use the height factor.
            return new Padding(GetScaleWidth(Padding.Left), GetScaleHeight(Padding.Top), GetScaleWidth(Padding.Right), GetScaleHeight(Padding.Bottom));
        }
    }
}
