/*
 * Lists payment accounts for selection.
 */
using ModuBase;
using ModuData;

namespace ModuHandlePurc
{
    // 付款账户：Purc_BankType
    public class PurcBankOpera
    {
        private BaseDB m_DB;

        public PurcBankOpera(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        // 在用账户编号 → 名称
        public smap GetBankMap()
        {
            // Only rows with Disable "0" are included, ordered by BankNo.
            return m_DB.GetSqlTable("Purc_BankType", "BankNo,BankName", new DBWhere("Disable", "0"), "BankNo").Tosmap("BankNo", "BankName");
        }
    }
}
