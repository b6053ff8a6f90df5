/*
 * Refunds a pre-order: VerifOrder checks it through BuyPreQuery, then RefundOrder marks it
 * refunded and reverses its payments in one SQL batch on the server database.
 */
using ModuBase;
using ModuConfig;
using ModuData;
using ModuHandleBase;
using ModuHandlePay;

namespace ModuHandleBuy
{
    // 预订退货：已提货（OK）的本店单据，退款后记为已退货
    public class BuyPreRefund
    {
        private BaseDB m_DB;
        private BuyPreQuery m_Query;

        public BuyPreRefund(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
            m_Query = new BuyPreQuery(Connect);
        }

        public bool VerifOrder(string ShopNo, string SID, out string Err)
        {
            PreMasterMeta Master = m_Query.GetOrderInfo(SID);
            // The checks run in order and the first failure wins: a missing order, another shop's
            // order, then RefundState.All; only an order that passes all three leaves Err empty.
            Err = Master == null ? "没有此单据！" : Master.ShopNo != ShopNo ? "请到下单门店退货！" : Master.RefundState == RefundState.All ? "单据已退款！" : "";
            return Err == "";
        }

        public bool RefundOrder(string SID)
        {
            // RefundOrder does no checks of its own; VerifOrder holds them.
            DBSql Sql = new DBSql();
            Sql.AddUp("Buy_PreMaster", new smap("State", sys._i(PreStateType.Refund), "RefundState", sys._i(RefundState.All)), new DBWhere("SID", SID));
            PayList PayList = m_Query.GetPayList(SID);
            Sql.Add(BuySaleRefund.GetRefundPaySql("Buy_PrePay", new smap("SID", SID, "ShiftSID", Config.ShiftSID), PayList.size(), PayList, true));   //各付款退回，记在当班
            return m_DB.ExecyteSQL(Sql, true);
        }
    }
}
