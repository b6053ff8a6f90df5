/*
 * DesignOpera.GetFieldTypeMap offers String, Number and Date as type keys.
 */
using ModuBase;

namespace ModuHandleBI
{
    // 自定义查询的输出字段
    public class DesignFieldMeta : BaseMeta
    {
        public string Name { get; set; } = "";
        public string Field { get; set; } = "";
        public string Type { get; set; } = "";
        public int Sort { get; set; }
    }
}
