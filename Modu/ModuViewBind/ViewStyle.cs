namespace ModuViewBind
{
    // 布局行样式
    public class ViewStyle
    {
        public int Height { get; set; } = 0;          //行高，0 取默认
        public string Widths { get; set; } = "";      //列宽，如 "140,100%"
        public int Margin { get; set; } = 3;
        public bool FillHeight { get; set; } = false; //占满剩余高度

        public ViewStyle()
        {
        }

        public ViewStyle(int Height)
        {
            this.Height = Height;
        }

        public ViewStyle(string Widths)
        {
            this.Widths = Widths;
        }
    }
}
