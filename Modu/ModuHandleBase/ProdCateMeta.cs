/*
 * A product category row; the smap constructor lets ProdOpera.GetProdCate build one object per
 * Dict_ProdCate row.
 */
using ModuBase;

namespace ModuHandleBase
{
    // 商品类别
    public class ProdCateMeta : BaseMeta
    {
        public string CateNo { get; set; } = "";
        public string CateName { get; set; } = "";
        public string PareNo { get; set; } = "";

        public ProdCateMeta()
        {
        }

        public ProdCateMeta(smap Info)
        {
            SetValue(Info);
        }
    }
}
