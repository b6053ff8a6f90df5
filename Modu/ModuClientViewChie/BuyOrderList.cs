/*
 * Customer page that replaces the default list with purchase orders for the configured shop,
 * showing order number, time, amount, refund and paid columns.
 */
using ModuBase;
using ModuConfig;
using ModuHandleChie;

namespace ModuClientViewChie
{
    // 客户未付清的购买单
    public class BuyOrderList : ChiePageView
    {
        public BuyOrderList(ChieInfoMeta ChieInfo) : base(ChieInfo)
        {
        }

        protected override string GetTitle()
        {
            return "购买记录";
        }

        protected override smap GetColumn()
        {
            return new smap("ExchNo", "单号", "OptTime", "时间", "Consume", "金额", "RefundSum", "退款", "PaySum", "已付");
        }

        protected override vmap GetData()
        {
            // The ChieNo condition limits the query to the customer passed to the constructor.
            return new ChieBuyQuery(m_Connect).WaitOrderList(Config.ShopNo, new DBWhere("ChieNo", m_ChieInfo.ChieNo)).ToVmap();
        }
    }
}
