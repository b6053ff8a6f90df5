/*
 * Collects the tables of a report result; the list is created empty with each instance.
 */
using ModuBase;

namespace ModuHandleReport
{
    // 报表结果：CreateReportSet、CustomViewHandle.GetReportView 的返回
    public class ReportSet
    {
        public vector<ReportItem> ReportList = new vector<ReportItem>();
    }
}
