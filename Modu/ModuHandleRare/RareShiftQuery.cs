/*
 * Builds a shift's per-payment-type cash lines from the payments recorded for that shift, in
 * Dict_PayType order.
 */
using ModuBase;
using ModuData;

namespace ModuHandleRare
{
    // 班次收款：本班收的各笔付款（Rare_ShiftPay）按支付方式合计（现金总在），上缴缺省为收款
    public class RareShiftQuery
    {
        private BaseDB m_DB;

        public RareShiftQuery(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        public RareShiftCashList QueryShiftCash(string ShopNo, string ShiftSID)
        {
            // Sums the shift's payments per PayNo in the database.
            vmap Pay = m_DB.GetSqlQuery("SELECT PayNo, SUM(PayAmt) AS Balance FROM Rare_ShiftPay WHERE ShiftSID = @ShiftSID GROUP BY PayNo", new smap("ShiftSID", ShiftSID));
            smap Balance = Pay.Tosmap("PayNo", "Balance");
            RareShiftCashList List = new RareShiftCashList();
            foreach (smap Type in m_DB.GetSqlTable("Dict_PayType", null, "PayNo").each())
            {
                // Payment types with no payments are skipped, except PayNo "0", which stays in the
                // list with 0 even when nothing was taken.
                if (Type["PayNo"] != "0" && !Balance.find(Type["PayNo"])) continue;
                double Amt = Balance.Get(Type["PayNo"], "0").ToDouble();
                // TurnAmt starts equal to Balance, so 350 collected gives 350 to turn in.
                List.Add(new RareShiftCashMeta() { PayNo = Type["PayNo"], PayName = Type["PayName"], Balance = Amt, TurnAmt = Amt });
            }
            return List;
        }
    }
}
