/*
 * Describes one open-order parameter: its master key, the name shown in VerifyParam errors, and
 * how its value is chosen.
 */
using ModuBase;

namespace ModuHandleMove
{
    // 开单参数：Kay 为主表列名
    public class MoveFieldMeta : BaseMeta
    {
        public string Kay { get; set; } = "";
        public string Name { get; set; } = "";
        public MoveFieldType Type { get; set; }
    }
}
