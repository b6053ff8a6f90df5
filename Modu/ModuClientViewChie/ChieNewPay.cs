/*
 * Customer page with a payment title over the inherited customer-info list.
 */
using ModuHandleChie;

namespace ModuClientViewChie
{
    // 客户付款
    public class ChieNewPay : ChiePageView
    {
        public ChieNewPay(ChieInfoMeta ChieInfo) : base(ChieInfo)
        {
        }

        protected override string GetTitle()
        {
            return "客户付款";
        }
    }
}
