/*
 * Stored in DesignWhereMeta.Type; its thirteen values take the default numbers 0 to 12, BillDate
 * through DiffSum.
 */
namespace ModuHandleBI
{
    // 查询条件类型：日期类取 Field（区间另取 Field+"End"），选择类取逗号分隔的键，DiffSum 由 DiffField 偏移得出
    public enum DesignWhereType
    {
        BillDate,
        DateTime,
        DateYear,
        DateMonth,
        SeasonFour,
        Interval,
        Date,
        Compile,
        Rule,
        Screen,
        Filter,
        Motor,
        DiffSum
    }
}
