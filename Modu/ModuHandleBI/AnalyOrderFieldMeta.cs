/*
 * Display maps each selectable value to its shown name, for example shop number to shop name.
 */
using ModuBase;

namespace ModuHandleBI
{
    // 单据取数的参数（设计时定下的固定条件）
    public class AnalyOrderFieldMeta : BaseMeta
    {
        public string Kay { get; set; } = "";
        public string Name { get; set; } = "";
        public AnalyOrderBase.FieldType Type { get; set; }
        public smap Display { get; set; } = new smap();
    }
}
