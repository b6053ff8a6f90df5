/*
 * Adds the customer and pickup data that BuyPreOrder validates and saves.
 */
using ModuBase;

namespace ModuHandleBuy
{
    // 预订支付结果：结账结果加预订顾客信息
    public class PreInfoMeta : SaleInfoMeta
    {
        public PreUserMeta UserInfo;
    }
}
