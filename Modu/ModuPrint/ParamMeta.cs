/*
 * One named print parameter; Value is an object that defaults to an empty string.
 */
using ModuBase;

namespace ModuPrint
{
    // 打印参数：名称与值
    public class ParamMeta : BaseMeta
    {
        public string Name { get; set; } = "";
        public object Value { get; set; } = "";
    }
}
