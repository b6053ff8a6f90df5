/*
 * One supplier-product row; ProdNo is its only typed property, set from the row map.
 */
using ModuBase;

namespace ModuHandlePurc
{
    // 供应商商品（Purc_SuppProd）
    public class PurcSuppProdMeta : BaseMeta
    {
        public string ProdNo { get; set; } = "";

        public PurcSuppProdMeta(smap Info)
        {
            SetValue(Info);
        }
    }
}
