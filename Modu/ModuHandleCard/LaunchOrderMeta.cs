/*
 * One card-issue record: who issued it, at which shop, when, and how.
 */
using ModuBase;

namespace ModuHandleCard
{
    // 发卡单：Card_LaunchOrder
    public class LaunchOrderMeta : BaseMeta
    {
        public string LaunchNo { get; set; } = "";
        public CardLaunchType LaunchType { get; set; }
        public string ShopNo { get; set; } = "";
        public string UserNo { get; set; } = "";
        public string OptTime { get; set; } = "";
    }
}
