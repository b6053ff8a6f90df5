using ModuBase;

namespace ModuHandleBase
{
    // 商品套餐：Dict_ProdPack
    public class ProdPackMeta : BaseMeta
    {
        public double Price { get; set; }
    }
}
