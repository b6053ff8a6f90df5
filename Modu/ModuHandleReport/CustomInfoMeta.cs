/*
 * Custom report record; CustomSql holds the query that CustomViewHandle runs.
 */
using ModuBase;

namespace ModuHandleReport
{
    // 自定义报表 Report_CustomInfo
    public class CustomInfoMeta : BaseMeta
    {
        public string CustomSql { get; set; } = "";
    }
}
