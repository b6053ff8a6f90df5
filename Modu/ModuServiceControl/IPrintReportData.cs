/*
 * Lets a view give PrintReportBind its print data, or null to skip printing.
 */
using ModuHandleOrder;

namespace ModuServiceControl
{
    // 可打印的视图：取打印数据，null 为不打印
    public interface IPrintReportData
    {
        ReportSource GetSource();
    }
}
