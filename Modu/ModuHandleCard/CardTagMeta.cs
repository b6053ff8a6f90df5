/*
 * One card tag definition: its number and display name.
 */
using ModuBase;

namespace ModuHandleCard
{
    // 卡标签：Card_TagInfo
    public class CardTagMeta : BaseMeta
    {
        public string TagNo { get; set; } = "";
        public string TagName { get; set; } = "";
    }
}
