using ModuBase;

namespace ModuHandlePurc
{
    // 供应商商品（Purc_SuppProd）
    public class PurcSuppProdMeta : BaseMeta
    {
        public string SuppNo { get; set; } = "";
        public string ProdNo { get; set; } = "";
        public double Price { get; set; }
        public double MinNum { get; set; }

        public PurcSuppProdMeta()
        {
        }

        public PurcSuppProdMeta(smap Info)
        {
            SetValue(Info);
        }
    }
}
