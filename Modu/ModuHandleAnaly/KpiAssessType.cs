/*
 * KpiOpera.GetAssessTypeMap keys each value by its integer text.
 */
namespace ModuHandleAnaly
{
    // 考核项类型：ProdByCount 取销售数量，Pay 取付款金额，其余取商品销售额
    public enum KpiAssessType
    {
        Prod,
        ProdByRange,
        ProdByBrand,
        ProdByClass,
        ProdByCount,
        ProdByAmount,
        Pay
    }
}
