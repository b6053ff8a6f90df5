/*
 * Filled from Dict_ProdPack rows; PackInfoList.ToProdList copies its PackNo, PackName and Price
 * into product entries.
 */
using ModuBase;

namespace ModuHandleBase
{
    // 商品套餐：Dict_ProdPack；RangeType 见 PackRangeType
    public class PackInfoMeta : BaseMeta
    {
        public string PackNo { get; set; } = "";
        public string PackName { get; set; } = "";
        public double Price { get; set; }
        public PackRangeType RangeType { get; set; }
    }
}
