using ModuBase;

namespace ModuHandleBuy
{
    // 预订顾客与取货信息
    public class PreUserMeta : BaseMeta
    {
        public BuyDeliverType UserDeliver { get; set; }
        public string UserAddress { get; set; } = "";
        public string UserFinTime { get; set; } = "";
    }
}
