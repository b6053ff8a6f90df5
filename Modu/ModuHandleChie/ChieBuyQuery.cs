/*
 * Lists a shop's credit purchase orders that still owe money. The caller's extra conditions are
 * combined with the shop filter, and rows are sorted by OptTime.
 */
using ModuBase;
using ModuData;

namespace ModuHandleChie
{
    // 客户购买查询：本店未付清的挂账单
    public class ChieBuyQuery
    {
        private BaseDB m_DB;

        public ChieBuyQuery(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        public ChieBuyMasterList WaitOrderList(string ShopNo, DBWhere Where)
        {
            DBWhere Query = new DBWhere("ShopNo", ShopNo);
            Query.Add(Where);
            ChieBuyMasterList List = new ChieBuyMasterList(m_DB.GetSqlTable("Chie_BuyMaster", Query, "OptTime"));
            // The 0.005 margin drops rounding residue. An order owing 0.004 is treated as settled.
            return List.Where<ChieBuyMasterList>(s => s.Consume - s.RefundSum - s.PaySum > 0.005);
        }
    }
}
