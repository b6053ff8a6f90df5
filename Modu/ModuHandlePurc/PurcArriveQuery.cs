/*
 * Builds print reports for arrival and return documents: a header of master fields with names
 * looked up, the detail columns and the detail rows. A variant keeps only products stored in
 * chosen locations and adds a location column.
 */
using ModuBase;
using ModuData;
using ModuHandleBase;
using ModuHandleOrder;

namespace ModuHandlePurc
{
    // 到货、退货单打印数据
    public class PurcArriveQuery
    {
        private BaseDB m_DB;
        private ShopOpera m_ShopOpera;
        private PurcSuppOpera m_SuppOpera;
        private PurcArriveOrder m_ArriveOrder;

        public PurcArriveQuery(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
            m_ShopOpera = new ShopOpera(Connect);
            m_SuppOpera = new PurcSuppOpera(Connect);
            m_ArriveOrder = new PurcArriveOrder(Connect);
        }

        public ReportSource GetReportSource(string SID)
        {
            PurcStorMasterMeta Master = m_ArriveOrder.GetOrderInfo(SID);
            // An unknown SID gives null, which GetLocatReport passes on.
            if (Master == null) return null;
            // The title comes from the stock-type label at the numeric InType, e.g. 采购入库单.
            ReportSource Source = new ReportSource() { Title = PurcOpera.GetStorTypeMap()[sys._i(Master.InType)] + "单" };
            Source.Master = new smap("单号", Master.ExchNo, "门店", m_ShopOpera.GetShopName(Master.ShopNo), "仓库", m_ShopOpera.GetDepotMap()[Master.DepNo],
                                     "供应商", m_SuppOpera.SuppInfo.GetName(Master.SuppNo), "时间", Master.OptTime, "金额", Master.Consume.ToStr(), "备注", Master.OptNote);
            Source.Column = new smap("ProdNo", "商品编号", "ProdName", "商品名称", "ProdUnit", "单位", "Price", "单价", "Qty", "数量", "Amt", "金额");
            Source.Detail = m_ArriveOrder.QueryDetail(SID);
            return Source;
        }

        // 只含库位 LocatNo 中商品的，按库位列出
        public ReportSource GetLocatReport(string SID, vstring LocatNo)
        {
            ReportSource Source = GetReportSource(SID);
            if (Source == null) return null;
            smap Locat = m_DB.GetSqlTable("Depot_LocatInfo", "LocatNo,LocatName", new DBWhere("LocatNo", LocatNo), null).Tosmap("LocatNo", "LocatName");
            vmap Detail = new vmap();
            // Location-product rows come sorted by LocatNo. A product in two chosen locations
            // appears twice, and detail rows for products in no chosen location are dropped.
            foreach (smap Row in m_DB.GetSqlTable("Depot_LocatProd", "LocatNo,ProdNo", new DBWhere("LocatNo", LocatNo), "LocatNo").each())
            {
                foreach (smap Item in Source.Detail.Where(s => s["ProdNo"] == Row["ProdNo"]).each()) Detail.Add(Item.Mixin("LocatName", Locat[Row["LocatNo"]], MixinPosit.First));
            }
            // The location name becomes the first column, matching each row, where it was also
            // inserted first.
            Source.Column = Source.Column.Mixin("LocatName", "库位", MixinPosit.First);
            Source.Detail = Detail;
            return Source;
        }
    }
}
