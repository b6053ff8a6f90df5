/*
 * Values 0 to 2; DesignOpera.GetDataDateDiffMap names them day, month, year.
 */
namespace ModuHandleBI
{
    // 日期偏移单位
    public enum DesignDataDateDiff
    {
        Day,
        Month,
        Year
    }
}
