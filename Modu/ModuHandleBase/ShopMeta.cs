/*
 * Shop record mapped from Dict_ShopInfo rows; every field defaults to an empty string, not null.
 */
using ModuBase;

namespace ModuHandleBase
{
    // 门店资料
    public class ShopMeta : BaseMeta
    {
        public string ShopNo { get; set; } = "";
        public string ShopName { get; set; } = "";
        public string AreaNo { get; set; } = "";
        public string Location { get; set; } = "";     //经度,纬度
    }
}
