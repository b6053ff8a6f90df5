/*
 * Print payload. Every member starts non-null, so a report with no lines still has an empty detail
 * table.
 */
using ModuBase;

namespace ModuHandleOrder
{
    // 打印数据：标题、表头各项（名称→值）与明细（列：键→标题）
    public class ReportSource
    {
        public string Title = "";
        public smap Master = new smap();
        public smap Column = new smap();
        public vmap Detail = new vmap();
    }
}
