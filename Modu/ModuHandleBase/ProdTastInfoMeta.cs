/*
 * Filled from a Dict_TastInfo row in ProdOpera.GetProdTast, which then sets ItemList to that
 * group's Dict_TastItem rows.
 */
using ModuBase;

namespace ModuHandleBase
{
    // 口味组：Dict_TastInfo；Must 必选，Multiple 可多选，ManyNum 可选份数
    public class ProdTastInfoMeta : BaseMeta
    {
        public string TastNo { get; set; } = "";
        public string TastName { get; set; } = "";
        public bool Must { get; set; }
        public bool Multiple { get; set; }
        public bool ManyNum { get; set; }
        public ProdTastItemList ItemList { get; set; }
    }
}
