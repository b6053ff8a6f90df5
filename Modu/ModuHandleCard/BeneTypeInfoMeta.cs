/*
 * Holds one membership benefit's SID and name, both empty by default.
 */
using ModuBase;

namespace ModuHandleCard
{
    // 会员权益
    public class BeneTypeInfoMeta : BaseMeta
    {
        public string BeneSID { get; set; } = "";
        public string BeneName { get; set; } = "";
    }
}
