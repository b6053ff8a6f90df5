/*
 * One package member row. TastList has no initializer, so it is null until code assigns it, unlike
 * the string properties, which start empty.
 */
using ModuBase;

namespace ModuHandleBase
{
    // 套餐成员：Dict_ProdPackItem；PID 组号，ProdRange 可选商品范围（Dict_ProdSelect），Qty 该组件数
    public class PackProdMeta : BaseMeta
    {
        public string PID { get; set; } = "";
        public string ProdNo { get; set; } = "";
        public double Qty { get; set; }
        public double Price { get; set; }
        public string ProdRange { get; set; } = "";
        public ProdTastItemList TastList { get; set; }
    }
}
