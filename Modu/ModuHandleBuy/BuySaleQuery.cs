/*
 * Sale-order lookups on the BuyOrderQuery base with the "Buy_Sale" prefix; GetOrderInfo returns
 * null when the master row is missing, and otherwise a SaleMasterMeta filled from that row.
 */
using ModuBase;
using ModuData;

namespace ModuHandleBuy
{
    // 销售单查询：Buy_SaleMaster、Buy_SaleDetail、Buy_SalePay、Buy_SaleGive
    public class BuySaleQuery : BuyOrderQuery
    {
        public BuySaleQuery(ConnectManag Connect) : base(Connect, "Buy_Sale")
        {
        }

        public SaleMasterMeta GetOrderInfo(string SID)
        {
            smap Info = GetMaster(SID);
            if (Info == null) return null;
            SaleMasterMeta Meta = new SaleMasterMeta();
            Meta.SetValue(Info);
            return Meta;
        }
    }
}
