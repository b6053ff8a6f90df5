/*
 * Reads KPI plans from KPI_PlanInfo and supplies option maps for assessment type, collection type
 * and frequency. GetPlanRange narrows the plans to those that are enabled, overlap a date range
 * and, optionally, have targets for given shops. It returns them as the KpiPlanInfoList that
 * KpiQuery.QueryActual takes.
 */
using ModuBase;
using ModuData;

namespace ModuHandleAnaly
{
    // 考核方案：KPI_PlanInfo 及其门店目标
    public class KpiOpera
    {
        private BaseDB m_DB;

        public KpiOpera(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        /// <summary>
        /// Keys are the integer text of each KpiAssessType value.
        /// </summary>
        public static smap GetAssessTypeMap()
        {
            return new smap(sys._i(KpiAssessType.Prod), "商品销售额", sys._i(KpiAssessType.ProdByRange), "指定商品销售额", sys._i(KpiAssessType.ProdByBrand), "品牌商品销售额",
                sys._i(KpiAssessType.ProdByClass), "类别商品销售额", sys._i(KpiAssessType.ProdByCount), "商品销售数量", sys._i(KpiAssessType.ProdByAmount), "商品销售金额", sys._i(KpiAssessType.Pay), "付款金额");
        }

        public static smap GetCollTypeMap()
        {
            return new smap("0", "门店");
        }

        public static smap GetFreqTypeMap()
        {
            return new smap(sys._i(KpiFreqType.Day), "每日", sys._i(KpiFreqType.Week), "每周", sys._i(KpiFreqType.Moon), "每月", sys._i(KpiFreqType.EveryDay), "按日设定");
        }

        public KpiPlanInfoList GetPlanList()
        {
            KpiPlanInfoList List = new KpiPlanInfoList();
            // Returns all plans, disabled ones included, ordered by PlanNo.
            List.AddRange(m_DB.GetSqlTable("KPI_PlanInfo", null, "PlanNo"));
            return List;
        }

        public smap GetPlanMap()
        {
            return GetPlanList().Tosmap(s => s.PlanNo, s => s.PlanName);
        }

        // 与日期区间相交、未停用、有 Shops 中门店目标（Shops 空为不限）的方案
        public KpiPlanInfoList GetPlanRange(string From, string To, vstring Shops)
        {
            // Overlap test: a plan counts if it starts on or before To and ends on or after From,
            // and a null start or end is open. For example, a plan ending in the middle of the
            // range still matches.
            string Sql = "SELECT * FROM KPI_PlanInfo WHERE Disable=0 AND (StartTime IS NULL OR StartTime<=@To) AND (EndTime IS NULL OR EndTime>=@From)";
            // A plan matches if any listed shop has a row in KPI_PlanShop or KPI_PlanDay, which
            // covers both fixed and per-day targets.
            if (Shops.size() > 0) Sql += " AND PlanNo IN (SELECT PlanNo FROM KPI_PlanShop WHERE FIND_IN_SET(ShopNo, @Shops) UNION SELECT PlanNo FROM KPI_PlanDay WHERE FIND_IN_SET(ShopNo, @Shops))";
            KpiPlanInfoList List = new KpiPlanInfoList();
            List.AddRange(m_DB.GetSqlQuery(Sql + " ORDER BY PlanNo", new smap("From", From, "To", To, "Shops", Shops.ToStr(","))));
            return List;
        }
    }
}
