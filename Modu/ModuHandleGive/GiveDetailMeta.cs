/*
 * Holds one gift line: product number, product name and count.
 */
using ModuBase;

namespace ModuHandleGive
{
    // 单据的赠品行：Buy_SaleGive、Buy_PreGive
    public class GiveDetailMeta : BaseMeta
    {
        public string ProdNo { get; set; } = "";
        public string ProdName { get; set; } = "";
        public double ItemCnt { get; set; }
    }
}
