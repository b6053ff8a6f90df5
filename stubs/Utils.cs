// DevExpress 替身：外观、格式、对齐与 SVG 图像等小类型
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;

namespace DevExpress.Utils
{
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum VertAlignment { Default, Top }

    // 外观：改动时通知编辑器重新套用
    public class AppearanceObject
    {
        private Font m_Font = DxFont.Default;
        private Color m_ForeColor, m_BackColor;
        internal event Action Changed;

        public AppearanceObject() { TextOptions.Changed = () => Changed?.Invoke(); }
        public Font Font { get => m_Font; set { m_Font = value ?? DxFont.Default; Changed?.Invoke(); } }
        public Color ForeColor { get => m_ForeColor; set { m_ForeColor = value; Changed?.Invoke(); } }
        public Color BackColor { get => m_BackColor; set { m_BackColor = value; Changed?.Invoke(); } }
        public TextOptions TextOptions { get; } = new TextOptions();
        public AppearanceOptions Options { get; } = new AppearanceOptions();
    }

    public class TextOptions
    {
        private HorzAlignment m_HAlignment;
        internal Action Changed;
        public HorzAlignment HAlignment { get => m_HAlignment; set { m_HAlignment = value; Changed?.Invoke(); } }
    }

    public class AppearanceOptions
    {
        public bool UseTextOptions { get; set; }
        public bool UseBackColor { get; set; }
    }

    public class FormatInfo
    {
        public string FormatString { get; set; } = "";
    }
}

namespace DevExpress.Utils.Win
{
    public enum PopupToolWindowAnchor { Manual, Top, TopLeft, TopRight, Left, Right, Bottom, Center }
    public enum PopupToolWindowAnimation { Fade }
}

namespace DevExpress.Utils.Drawing
{
    // 可显示中文的默认字体
    internal static class DxFont
    {
        internal static readonly Font Default = Make();

        private static Font Make()
        {
            foreach (string Name in new[] { "Microsoft YaHei", "WenQuanYi Zen Hei", "Noto Sans CJK SC" })
            {
                try
                {
                    Font F = new Font(Name, 10f);
                    if (F.Name == Name) return F;
                    F.Dispose();
                }
                catch (Exception) { }
            }
            return Control.DefaultFont;
        }
    }
}

namespace DevExpress.Utils.Svg
{
    // 不绘制，只为有图可设
    public class SvgImage
    {
        private SvgImage() { }

        /// <summary>
        /// The stream is never read, so any stream, even one without valid SVG data, yields an
        /// image, unlike DevExpress, which parses the SVG content.
        /// </summary>
        public static SvgImage FromStream(Stream Stream) => new SvgImage();
    }
}
