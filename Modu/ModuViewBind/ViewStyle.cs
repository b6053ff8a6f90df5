/*
 * Style of one layout line: a fixed height (0 for default), comma-separated column widths, margins
 * where -1 falls back to Margin, and whether the line takes the remaining height.
 */
namespace ModuViewBind
{
    // 布局行样式
    public class ViewStyle
    {
        public int Height { get; set; } = 0;          //行高，0 取默认
        public string Widths { get; set; } = "";      //列宽，如 "140,100%"
        public int Margin { get; set; } = 3;
        public int MarginTop { get; set; } = -1;      //各边距，-1 取 Margin
        public int MarginLeft { get; set; } = -1;
        public int MarginBottom { get; set; } = -1;
        public int MarginRight { get; set; } = -1;
        public bool FillHeight { get; set; } = false; //占满剩余高度

        public ViewStyle()
        {
        }

        public ViewStyle(int Height)
        {
            this.Height = Height;
        }

        /// <summary>
        /// Chains to the widths constructor, then sets the height.
        /// </summary>
        public ViewStyle(string Widths, int Height) : this(Widths)
        {
            this.Height = Height;
        }

        public ViewStyle(string Widths)
        {
            this.Widths = Widths;
        }
    }
}
