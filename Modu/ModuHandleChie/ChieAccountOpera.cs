/*
 * Builds a customer's account figures from two tables. Arrears come from credit purchase orders
 * and the balance comes from Chie_Account, both keyed by customer number. GetAccount runs each
 * lookup for one customer and uses zero when that customer has no rows.
 */
using ModuBase;
using ModuData;

namespace ModuHandleChie
{
    // 客户账户：欠款为挂账购买单未付部分，余额取 Chie_Account
    public class ChieAccountOpera
    {
        private BaseDB m_DB;

        public ChieAccountOpera(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        public smap GetArrear(vstring ChieNo)
        {
            ChieBuyMasterList List = new ChieBuyMasterList(m_DB.GetSqlTable("Chie_BuyMaster", new DBWhere("ChieNo", ChieNo)));
            // Each order adds Consume minus RefundSum minus PaySum, grouped by customer. For
            // example, 100 − 10 − 50 leaves 40.
            return List.GroupBy(s => s.ChieNo, s => s.Consume - s.RefundSum - s.PaySum).Tosmap(s => s, s => s.ToStr());
        }

        public smap GetBalance(vstring ChieNo)
        {
            return m_DB.GetSqlTable("Chie_Account", new DBWhere("ChieNo", ChieNo)).Tosmap("ChieNo", "Balance");
        }

        public ChieAccountMeta GetAccount(string ChieNo)
        {
            ChieAccountMeta Meta = new ChieAccountMeta();
            // A customer with no credit orders gets the default "0".
            Meta.ArrearSum = GetArrear(new vstring(ChieNo)).Get(ChieNo, "0").ToDouble();
            Meta.Balance = GetBalance(new vstring(ChieNo)).Get(ChieNo, "0").ToDouble();
            return Meta;
        }
    }
}
