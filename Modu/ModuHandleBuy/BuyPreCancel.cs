/*
 * Cancels a pre-order that has not been picked up and returns its prepayments in one SQL batch.
 * VerifOrder must be called first, because CancelOrder sets the new state without checking the
 * current one.
 */
using ModuBase;
using ModuConfig;
using ModuData;
using ModuHandleBase;
using ModuHandlePay;

namespace ModuHandleBuy
{
    // 预订作废：未提货的单据作废并退回预付款
    public class BuyPreCancel
    {
        private BaseDB m_DB;
        private BuyPreQuery m_Query;

        public BuyPreCancel(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
            m_Query = new BuyPreQuery(Connect);
        }

        public bool VerifOrder(string SID, out string Err)
        {
            PreMasterMeta Master = m_Query.GetOrderInfo(SID);
            Err = Master == null ? "没有此单据！" : sys.IsIn(Master.State, PreStateType.Fin, PreStateType.Cancel, PreStateType.Refund) ? "单据已提货或作废！" : "";
            return Err == "";
        }

        public bool CancelOrder(string SID)
        {
            DBSql Sql = new DBSql();
            Sql.AddUp("Buy_PreMaster", new smap("State", sys._i(PreStateType.Cancel), "RefundState", sys._i(RefundState.All)), new DBWhere("SID", SID));
            PayList PayList = m_Query.GetPayList(SID);
            // Refund rows go into the same Buy_PrePay table under the same SID, so their PIDs
            // start after the existing payment count; All is true, so used tickets become usable
            // again.
            Sql.Add(BuySaleRefund.GetRefundPaySql("Buy_PrePay", new smap("SID", SID, "ShiftSID", Config.ShiftSID), PayList.size(), PayList, true));   //各付款退回，记在当班
            return m_DB.ExecyteSQL(Sql, true);
        }
    }
}
