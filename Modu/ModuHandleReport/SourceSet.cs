/*
 * Wraps the row data of one report data set in a vmap.
 */
using ModuBase;

namespace ModuHandleReport
{
    // 报表数据集的行
    public class SourceSet
    {
        public vmap Data;
    }
}
