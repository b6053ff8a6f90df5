/*
 * Values 0 to 4; DesignOpera.GetDataDateModeMap names each one.
 */
namespace ModuHandleBI
{
    // 快捷日期的默认值
    public enum DesignDataDateMode
    {
        Today,
        Yesterday,
        MonthStart,
        YearStart,
        Custom
    }
}
