/*
 * DiffType is stored as text, while DiffValue is an integer amount.
 */
using ModuBase;

namespace ModuHandleBI
{
    // 循环查询的一次：DiffField 条件按 DiffType 偏移 DiffValue
    public class DesignLoopMeta : BaseMeta
    {
        public string Name { get; set; } = "";
        public string DiffField { get; set; } = "";
        public string DiffType { get; set; } = "";
        public int DiffValue { get; set; }
    }
}
