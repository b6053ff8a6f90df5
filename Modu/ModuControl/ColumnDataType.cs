/*
 * Lists the display formats a column can request; IntQty is shown like Double, with no rounding.
 */
namespace ModuControl
{
    // 列显示格式
    public enum ColumnDataType
    {
        Date,
        DateTime,
        Double,
        IntQty,         //数量，显示同 Double（不取整：有的单据金额列也用它）
        Money,
        Money4,
        RmbPrice,
        S_DateTime_yyMdHms,     //年(两位)-月-日 时:分:秒
    }
}
