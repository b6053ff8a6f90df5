/*
 * Logs code and third-party payment attempts in Pay_CodeState so an unconfirmed one can be found
 * again. AddWait inserts a State 0 row when a trade starts. SetComplete sets every row with that
 * TradeNo to 1. GetWaitList finds pending rows for a shop, pay type and exact amount. The writes
 * pass false to ExecyteSQL and do not check its result.
 */
using ModuBase;
using ModuData;

namespace ModuHandlePay
{
    // 扫码、第三方支付的交易记录：Pay_CodeState；State 0 待确认 1 已完成（补单只取待确认的）
    public class PayCodeStateOpera
    {
        public class PayStateMeta : BaseMeta
        {
            public string SID { get; set; } = "";
            public string TradeNo { get; set; } = "";
            public string ExchNo { get; set; } = "";
            public string PayCode { get; set; } = "";
            public double PayAmt { get; set; }
            public string OptTime { get; set; } = "";
        }

        public class PayStateList : BaseMetaList<PayStateMeta>
        {
        }

        private BaseDB m_DB;

        public PayCodeStateOpera(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        // 近 Day 天内该门店、该付款方式、该金额的待确认交易
        public PayStateList GetWaitList(string ShopNo, string PayNo, double PayAmt, int Day)
        {
            DBWhere Where = new DBWhere("ShopNo", ShopNo);
            Where.Add("PayNo", PayNo);
            // The amount is compared as ToStr text; AddWait stores it the same way, so the two
            // must format alike.
            Where.Add("PayAmt", PayAmt.ToStr());
            Where.Add("State", "0");
            Where.Add("OptTime", sys.GetDay(-Day), sys.GetDay(1));
            PayStateList List = new PayStateList();
            // Newest pending trade first.
            List.AddRange(m_DB.GetSqlTable("Pay_CodeState", Where, "OptTime DESC"));
            return List;
        }

        // 发起交易时记一条待确认
        public void AddWait(string ShopNo, string PayNo, string ExchNo, string TradeNo, string PayCode, double PayAmt)
        {
            DBSql Sql = new DBSql();
            // Each attempt gets a new SID, so repeated calls for one trade add separate rows.
            Sql.AddInsert("Pay_CodeState", new smap("SID", sys.GetSID(), "ShopNo", ShopNo, "PayNo", PayNo, "ExchNo", ExchNo, "TradeNo", TradeNo, "PayCode", PayCode, "PayAmt", PayAmt.ToStr(), "State", "0", "OptTime", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
            m_DB.ExecyteSQL(Sql, false);
        }

        public void SetComplete(string TradeNo)
        {
            DBSql Sql = new DBSql();
            // Matches by TradeNo alone, so every pending row of that trade is completed.
            Sql.AddUp("Pay_CodeState", new smap("State", "1"), new DBWhere("TradeNo", TradeNo));
            m_DB.ExecyteSQL(Sql, false);
        }
    }
}
