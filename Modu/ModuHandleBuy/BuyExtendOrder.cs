/*
 * Checks and settles external pick-up codes against the server database. CodeQuery resolves a code
 * to an order only while the code is unused. The Fin overloads set State to 1, one by code and one
 * for every code of the order's SID. The Verif and Refund methods only reject takeaway-platform
 * sources.
 */
using ModuBase;
using ModuData;

namespace ModuHandleBuy
{
    // 外部单据：Buy_ExtendOrder（外部提货码 Code → 预订单 SID，State 1 已核销）；外卖平台来源的单据不在门店提货、退款
    public class BuyExtendOrder
    {
        private BaseDB m_DB;
        private string m_ShopNo;

        public BuyExtendOrder(string ShopNo, ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
            m_ShopNo = ShopNo;
        }

        // 外部提货码以 EX 开头
        public static bool VerifCode(string Code)
        {
            // The prefix check is case-sensitive, so "ex123" fails.
            return Code.StartsWith("EX");
        }

        // 提货码对应的预订单号；没有或已核销为 ""（Err 说明）
        public string CodeQuery(string Code, out string Err)
        {
            smap Info = m_DB.GetSqlTable("Buy_ExtendOrder", new DBWhere("Code", Code)).GetTop();
            // A missing code is reported before the used check, so Info is never read when it is
            // null.
            Err = Info == null ? "提货码不存在！" : Info["State"] == "1" ? "提货码已核销！" : "";
            return Err == "" ? Info["SID"] : "";
        }

        public bool Fin(string Code, ref string Err)
        {
            DBSql Sql = new DBSql();
            Sql.AddUp("Buy_ExtendOrder", new smap("State", "1"), new DBWhere("Code", Code));
            return m_DB.ExecyteSQL(Sql, true);
        }

        public bool Fin(PreMasterMeta Master, smap Param, ref string Err)
        {
            DBSql Sql = new DBSql();
            Sql.AddUp("Buy_ExtendOrder", new smap("State", "1"), new DBWhere("SID", Master.SID));
            return m_DB.ExecyteSQL(Sql, true);
        }

        private static bool IsTake(PreMasterMeta Master, out string Err)
        {
            // Sources Take, EleMeAppPay and MeiTuanAppPay are rejected; every other source passes.
            bool Take = sys.IsIn(Master.SourceType, BuySourceType.Take, BuySourceType.EleMeAppPay, BuySourceType.MeiTuanAppPay);
            Err = Take ? "外卖平台的单据请到 前台->外卖订单 处理！" : "";
            return Take;
        }

        public bool VerifFin(PreMasterMeta Master, out string Err)
        {
            return !IsTake(Master, out Err);
        }

        public bool VerifRefund(PreMasterMeta Master, out string Err)
        {
            return !IsTake(Master, out Err);
        }

        public bool Refund(PreMasterMeta Master, out string Err)
        {
            return !IsTake(Master, out Err);
        }
    }
}
