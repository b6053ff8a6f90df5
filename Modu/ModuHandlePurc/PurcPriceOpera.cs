/*
 * Reads a product's purchase price history from the server database, joining order lines to their
 * order masters and listing the newest first.
 */
using ModuBase;
using ModuData;

namespace ModuHandlePurc
{
    // 采购历史价格
    public class PurcPriceOpera
    {
        private BaseDB m_DB;

        public PurcPriceOpera(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        // 商品的订单价格记录，新的在前（SuppNo、Price、PurcQty、OptTime）
        public vmap GetLogPrice(string ProdNo)
        {
            // No order state filter is applied, so every order line that carries the product comes
            // back, each with its order's supplier and time.
            return m_DB.GetSqlQuery("SELECT m.SuppNo, d.Price, d.PurcQty, m.OptTime FROM Purc_OrderDetail d JOIN Purc_OrderMaster m ON m.SID = d.SID WHERE d.ProdNo = @ProdNo ORDER BY m.OptTime DESC",
                                    new smap("ProdNo", ProdNo));
        }
    }
}
