using ModuBase;
using ModuHandleBase;

namespace ModuHandleGive
{
    // 赠送方案中的一组可选商品：共选 Num 件（Give_PlanProd 同一 RangeNo 的行）
    public class ProdRangeMeta : BaseMeta
    {
        public string RangeNo { get; set; } = "";
        public double Num { get; set; }
        public ProdList ProdList;
    }
}
