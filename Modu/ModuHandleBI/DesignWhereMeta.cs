/*
 * Holds one query condition of an analysis design. It carries a label, the Field whose value fills
 * @Field in custom queries, a type and a sort order. Optional binding, fixed-range, date and
 * difference settings are kept mostly as text.
 */
using ModuBase;

namespace ModuHandleBI
{
    // 查询条件；可选的类型字段存整数文本，未选为空
    public class DesignWhereMeta : BaseMeta
    {
        public string PID { get; set; } = "";
        public string Name { get; set; } = "";
        public string Field { get; set; } = "";
        public DesignWhereType Type { get; set; }
        public int Sort { get; set; }
        public string BindType { get; set; } = "";
        public string BindFixed { get; set; } = "";
        public string BindSql { get; set; } = "";
        public string FixedType { get; set; } = "";
        public string FixedRange { get; set; } = "";
        public string DateMode { get; set; } = "";
        public string DateCustom { get; set; } = "";
        public string DiffField { get; set; } = "";
        public string DiffType { get; set; } = "";
        public int DiffValue { get; set; }
    }
}
