using ModuBase;

namespace ModuHandleBase
{
    // 商品套餐：Dict_ProdPack
    public class ProdPackMeta : BaseMeta
    {
        public string PackNo { get; set; } = "";
        public string PackName { get; set; } = "";
        public double Price { get; set; }
    }
}
