/*
 * Reads purchase orders, their lines and delivery data, and replaces an order's delivery record.
 * The master and detail queries return raw rows, which the typed getters wrap into meta objects.
 * Detail rows get product name and unit added before wrapping. It also lists the arrival lines
 * saved against an order but not yet confirmed.
 */
using ModuBase;
using ModuData;
using ModuHandleBase;
using ModuHandleOrder;

namespace ModuHandlePurc
{
    // 采购订单：Purc_OrderMaster、Purc_OrderDetail、Purc_OrderDelivery
    public class PurcSuppOrder : IOrderQuery
    {
        private BaseDB m_DB;
        private ProdOpera m_ProdOpera;

        public PurcSuppOrder(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
            m_ProdOpera = new ProdOpera(Connect);
        }

        public PurcOrderMasterMeta GetOrderInfo(string SID)
        {
            // Returns the top row of the SID-filtered list, or null when no order matches.
            return QueryOrderList(new DBWhere("SID", SID)).GetTop();
        }

        public BaseMetaList<PurcOrderDetailMeta> GetOrderDetail(string SID)
        {
            BaseMetaList<PurcOrderDetailMeta> List = new BaseMetaList<PurcOrderDetailMeta>();
            foreach (smap Row in QueryDetail(SID).each()) List.Add(new PurcOrderDetailMeta(Row));
            return List;
        }

        // 订单已保存未确认的到货明细
        public PurcStorDetailList GetWaitArriveDetail(string SID)
        {
            // Counts only 采购入库 documents in the Save state, so confirmed arrivals and returns
            // against the order are left out.
            return new PurcStorDetailList(m_DB.GetSqlQuery("SELECT d.* FROM Purc_StorDetail d JOIN Purc_StorMaster m ON m.SID = d.SID WHERE m.OrderSID = @SID AND m.InType = @InType AND m.State = @State",
                                                           new smap("SID", SID, "InType", PurcStorType.采购入库, "State", PurcOrderState.Save)));
        }

        public BaseMetaList<PurcOrderMasterMeta> QueryOrderList(DBWhere Where)
        {
            BaseMetaList<PurcOrderMasterMeta> List = new BaseMetaList<PurcOrderMasterMeta>();
            foreach (smap Row in QueryList(Where).each()) List.Add(new PurcOrderMasterMeta(Row));
            return List;
        }

        // 没有为 null
        public PurcDeliveryInfoMeta GetDeliveryInfo(PurcOrderMasterMeta Order)
        {
            smap Info = m_DB.GetSqlTable("Purc_OrderDelivery", new DBWhere("SID", Order.SID)).GetTop();
            // Null when the order has no delivery row, so callers must check before using it.
            return Info == null ? null : new PurcDeliveryInfoMeta(Info);
        }

        public bool SaveDelivery(PurcOrderMasterMeta Order, PurcDeliveryInfoMeta Info)
        {
            smap Data = Info.GetValue();
            // Adds the order's SID so the stored row is linked to the order.
            Data.Add("SID", Order.SID);
            DBSql Sql = new DBSql();
            // Deleting before inserting leaves a single delivery row for the order, and both steps
            // run in one batch.
            Sql.AddDel("Purc_OrderDelivery", new DBWhere("SID", Order.SID));
            Sql.AddInsert("Purc_OrderDelivery", Data);
            return m_DB.ExecyteSQL(Sql, true);
        }

        public vmap QueryList(DBWhere Where)
        {
            // Newest orders come first.
            return m_DB.GetSqlTable("Purc_OrderMaster", Where, "OptTime DESC");
        }

        public vmap QueryDetail(string SID)
        {
            vmap Data = m_DB.GetSqlTable("Purc_OrderDetail", new DBWhere("SID", SID), "PID");
            // Adds ProdName and ProdUnit by ProdNo, so the detail metas carry display names.
            m_ProdOpera.ExtendProdInfo(Data, "ProdName,ProdUnit", "ProdNo");
            return Data;
        }
    }
}
