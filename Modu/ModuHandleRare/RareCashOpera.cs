/*
 * Lists a shop's deposit banks as a BankNo to BankName map, ordered by BankNo, for choosing where
 * shift cash is turned in.
 */
using ModuBase;
using ModuData;

namespace ModuHandleRare
{
    // 门店上缴存款的银行：Rare_BankInfo
    public class RareCashOpera
    {
        private BaseDB m_DB;

        public RareCashOpera(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        public smap GetBankMap(string ShopNo)
        {
            return m_DB.GetSqlTable("Rare_BankInfo", new DBWhere("ShopNo", ShopNo), "BankNo").Tosmap("BankNo", "BankName");
        }
    }
}
