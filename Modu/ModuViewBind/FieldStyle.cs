/*
 * Holds the column width for a field; it is 0 unless set.
 */
namespace ModuViewBind
{
    // 字段样式：所在列宽
    public class FieldStyle
    {
        public int Width { get; set; } = 0;
    }
}
