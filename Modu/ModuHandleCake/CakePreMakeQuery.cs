/*
 * Counts, for each given making shop, the preorders due for pickup today.
 */
using ModuBase;
using ModuData;

namespace ModuHandleCake
{
    // 各制作门店当天待做的预订数（Buy_PreMaster）
    public class CakePreMakeQuery
    {
        private BaseDB m_DB;

        public CakePreMakeQuery(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        public smap GetShopDayWait(vstring ShopNo)
        {
            DBWhere Where = new DBWhere("MakeShopNo", ShopNo);
            Where.Add("UserFinTime", sys.GetDay() + " 00:00:00", sys.GetDay() + " 23:59:59");
            vmap Order = m_DB.GetSqlTable("Buy_PreMaster", "MakeShopNo", Where, null);
            // Every requested shop gets an entry even when it has no orders today, and the counts
            // come back as strings.
            return ShopNo.Tosmap(s => s, s => Order.Where(o => o["MakeShopNo"] == s).size().ToStr());
        }
    }
}
