/*
 * One supplier row, filled through SetValue. ShopInfo is a comma-separated list of shop numbers,
 * and empty means every shop.
 */
using ModuBase;

namespace ModuHandlePurc
{
    // 供应商（Purc_SuppInfo；Price 为供应该商品的进货价）
    public class PurcSuppMeta : BaseMeta
    {
        public string SuppNo { get; set; } = "";
        public string SuppName { get; set; } = "";
        public string CateNo { get; set; } = "";
        public string ShopInfo { get; set; } = "";
        public string ContactName { get; set; } = "";
        public string ContactMobile { get; set; } = "";
        /// <summary>
        /// Set only by GetProdSuppList, from the supplier-product row; otherwise it stays 0.
        /// </summary>
        public double Price { get; set; }

        public PurcSuppMeta()
        {
        }

        public PurcSuppMeta(smap Info)
        {
            SetValue(Info);
        }
    }
}
