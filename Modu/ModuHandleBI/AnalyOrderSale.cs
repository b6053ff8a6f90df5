/*
 * Supplies sales orders as an analysis source. The Master view works on whole bills from
 * Buy_SaleMaster, and the Detail view joins Buy_SaleDetail for per-product figures. The field
 * table returned here drives the SQL that AnalyOrderBase.GetData builds, and GetParamField
 * supplies the shop and product choice lists.
 */
using ModuBase;
using ModuData;
using ModuHandleBase;

namespace ModuHandleBI
{
    // 销售单取数：Buy_SaleMaster，按商品时连 Buy_SaleDetail
    public class AnalyOrderSale : AnalyOrderBase
    {
        /// <summary>
        /// Kept because ShopOpera is built from the connection rather than the BaseDB.
        /// </summary>
        private ConnectManag m_Connect;

        public AnalyOrderSale(ConnectManag Connect) : base(Connect)
        {
            m_Connect = Connect;
        }

        public override smap GetView()
        {
            return new smap(sys._i(DesignOrderView.Master), "按单据", sys._i(DesignOrderView.Detail), "按商品");
        }

        protected override string GetFrom(DesignOrderView View)
        {
            return View == DesignOrderView.Detail ? "Buy_SaleMaster m JOIN Buy_SaleDetail d ON d.SID = m.SID" : "Buy_SaleMaster m";
        }

        protected override vmap GetField(DesignOrderView View)
        {
            vmap Result = new vmap();
            Result.Add(new smap("Kay", "ShopNo", "Name", "门店", "Sql", "m.ShopNo", "Kind", "GW"));
            // DATE() drops the time part, so sales group per day.
            Result.Add(new smap("Kay", "SaleDate", "Name", "销售日期", "Sql", "DATE(m.OptTime)", "Kind", "GW"));
            if (View == DesignOrderView.Master)
            {
                Result.Add(new smap("Kay", "Consume", "Name", "销售金额", "Sql", "m.Consume", "Kind", "S"));
                // Summing the constant 1 counts the master rows in each group.
                Result.Add(new smap("Kay", "BillCnt", "Name", "单数", "Sql", "1", "Kind", "S"));
                return Result;
            }
            // The Detail view offers detail sums only, because master amounts such as Consume
            // would repeat on every joined line.
            Result.Add(new smap("Kay", "ProdNo", "Name", "商品", "Sql", "d.ProdNo", "Kind", "GW"));
            Result.Add(new smap("Kay", "ItemCnt", "Name", "销售数量", "Sql", "d.ItemCnt", "Kind", "S"));
            Result.Add(new smap("Kay", "ItemSum", "Name", "销售金额", "Sql", "d.ItemSum", "Kind", "S"));
            return Result;
        }

        public override BaseMetaList<AnalyOrderFieldMeta> GetParamField(DesignOrderView View)
        {
            BaseMetaList<AnalyOrderFieldMeta> Result = new BaseMetaList<AnalyOrderFieldMeta>();
            // Shop choices come from ShopOpera.GetShopMap. Product choices are added only in the
            // Detail view, from Dict_ProdInfo ordered by ProdNo.
            Result.Add(new AnalyOrderFieldMeta() { Kay = "ShopNo", Name = "门店", Type = FieldType.ComboChecked, Display = new ShopOpera(m_Connect).GetShopMap() });
            if (View == DesignOrderView.Detail)
                Result.Add(new AnalyOrderFieldMeta() { Kay = "ProdNo", Name = "商品", Type = FieldType.ComboChecked, Display = m_DB.GetSqlTable("Dict_ProdInfo", "ProdNo,ProdName", null, "ProdNo").Tosmap("ProdNo", "ProdName") });
            return Result;
        }
    }
}
