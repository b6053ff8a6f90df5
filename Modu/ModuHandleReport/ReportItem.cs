/*
 * Holds one table of a report result as its source row set.
 */
namespace ModuHandleReport
{
    // 报表结果中的一张表
    public class ReportItem
    {
        public SourceSet Source;
    }
}
