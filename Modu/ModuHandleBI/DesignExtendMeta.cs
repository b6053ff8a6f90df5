/*
 * Holds one extend column's settings as flat properties, with a prefixed group matching each
 * DesignExtendType value. Copy duplicates the object through the BaseMeta value map.
 */
using ModuBase;

namespace ModuHandleBI
{
    // 数据扩展：按 Field 的值给数据集加列
    public class DesignExtendMeta : BaseMeta
    {
        public string PID { get; set; } = "";
        public string Name { get; set; } = "";
        public DesignExtendType Type { get; set; }
        public string Field { get; set; } = "";
        public int Sort { get; set; }
        public string DictType { get; set; } = "";
        public string DictField { get; set; } = "";
        public string DynamSql { get; set; } = "";
        public string DynamField { get; set; } = "";
        public string CustomType { get; set; } = "";
        public string CustomField { get; set; } = "";
        public string PriceParam { get; set; } = "";
        public string UnitParam { get; set; } = "";

        /// <summary>
        /// Round-trips through GetValue and SetValue, so the result is a new object carrying every
        /// property the map holds, and the caller can edit it without touching this one.
        /// </summary>
        public DesignExtendMeta Copy()
        {
            DesignExtendMeta Result = new DesignExtendMeta();
            Result.SetValue(GetValue());
            return Result;
        }
    }
}
