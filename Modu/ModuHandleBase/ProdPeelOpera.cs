/*
 * Looks up tare boxes for a weighed product from the server database, in a single query.
 */
using ModuBase;
using ModuData;

namespace ModuHandleBase
{
    // 商品扣皮：Dict_ProdPeel（ShopNo 为空的行各门店通用）
    public class ProdPeelOpera
    {
        private BaseDB m_DB;

        public ProdPeelOpera(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        // 该商品在门店可用、且不重于秤上重量的扣皮箱
        public ProdBoxList GetBoxList(string ShopNo, string ProdNo, double Weigh)
        {
            DBWhere Where = new DBWhere("ProdNo", ProdNo);
            Where.AddIn("ShopNo", new vstring(ShopNo, ""));
            // Range condition from 0 to the scale reading; at 1.5, a box of 0.2 is offered but a
            // box of 2 is not.
            Where.Add("BoxWeigh", "0", Weigh.ToStr());
            return new ProdBoxList(m_DB.GetSqlTable("Dict_ProdPeel", "BoxNo,BoxWeigh", Where, "BoxNo"));
        }
    }
}
