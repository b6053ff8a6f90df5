/*
 * Declares the kinds of footer items, the footer alignment sides and the header control kinds that
 * layouts choose from, plus the delegate that handles key presses. A bool return value goes back
 * to the caller.
 */
using ModuBase;
using ModuViewBind;
using TorteRia;

namespace NorleZo
{
    /// <summary>
    /// 底部按钮类型
    /// </summary>
    public enum FootBindType
    {
        Button,
        ButtonPrimary,
        Tip,
        ComboBox,
        ProdEnter,
    }
    /// <summary>
    /// 底部按钮显示
    /// </summary>
    public enum FootAlignType
    {
        Left,
        Right,
    }

    /// <summary>
    /// 标题类型［搜索、时间搜索、时间区间搜索、时间按钮搜索］
    /// </summary>
    public enum HeadBindType
    {
        Title,
        Date,
        DateSpan,
        DateSpanCombo,
        DateTimeSpan,
        DateTimeSpanCombo,
        ComboBox,
        Search,
        ButtonGroup,
        ButtonQuery,
        Button,
        Switch,
    }

    /// <summary>
    /// 按键回车事件
    /// </summary>
    public delegate bool TouchHtmlKeyEvent(System.Windows.Forms.Keys keyData);
}
