/*
 * Two values, Single and SheetTable, take the default numbers 0 and 1.
 */
namespace ModuHandleBI
{
    // 分析报表类型
    public enum DesignType
    {
        Single,
        SheetTable
    }
}
