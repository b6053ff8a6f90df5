/*
 * Holds one column filter: the column key Kay and the values whose rows stay shown.
 */
using ModuBase;

namespace ModuControl
{
    // 列过滤：列值在 Value 中的行才显示
    public class ColumnFilterItem
    {
        public string Kay;
        public vstring Value;

        public ColumnFilterItem(string Kay, vstring Value)
        {
            this.Kay = Kay;
            this.Value = Value;
        }
    }
}
