/*
 * Refund contract: VerifRefund gives a reason in Err, and is called before OrderRefund.
 */
namespace ModuHandleOrder
{
    // 门店单据退款（作废）：先验证，再执行
    public interface BaseShopRefundInter
    {
        bool VerifRefund(string SID, out string Err);

        bool OrderRefund(string SID, string Remark);
    }
}
