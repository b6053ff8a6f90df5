/*
 * Describes a pivot layout. ReportPivotBase reads every RowArea key but only the first ColumnArea
 * key and the first DataArea key.
 */
using ModuBase;

namespace ModuServiceReport
{
    // 透视：RowArea 分行，ColumnArea 的值成列，DataArea 求和
    public class PivotParam
    {
        public PivotType Type;
        public vstring RowArea;
        public vstring ColumnArea;
        public vstring DataArea;
    }
}
