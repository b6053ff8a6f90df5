/*
 * Holds one shop area's number and name, both empty by default.
 */
using ModuBase;

namespace ModuHandleBase
{
    // 门店区域
    public class ShopAreaMeta : BaseMeta
    {
        public string AreaNo { get; set; } = "";
        public string AreaName { get; set; } = "";
    }
}
