/*
 * Computes KPI completion per plan, shop and period. For each plan, QueryActual loads the shop
 * targets and assessment items, then runs one grouped sales query per item over the clipped range
 * through QuerySale. It walks the periods with NextTime and adds each item's daily values into the
 * period, weighted by Coef. Filter appends optional FIND_IN_SET conditions and names their
 * parameters from the shared Param map.
 */
using System;
using ModuBase;
using ModuData;

namespace ModuHandleAnaly
{
    // 考核完成：按方案的考核期，从销售单取各考核项的完成数
    public class KpiQuery
    {
        private BaseDB m_DB;

        public KpiQuery(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        // Csv 非空时 Field 须为其中一项
        private static string Filter(smap Param, string Field, string Csv)
        {
            // Parameters are named by map size. With From and To already in Param, the first
            // filter adds p2 and returns @p2, and the next one adds p3.
            if (Csv == "") return "";
            Param.Add("p" + Param.size(), Csv);
            return " AND FIND_IN_SET(" + Field + ", @p" + (Param.size() - 1) + ")";
        }

        // 下一考核期的第一天：周从周一起，月从一号起
        private static DateTime NextTime(KpiFreqType Type, DateTime Time)
        {
            // ((int)DayOfWeek + 6) % 7 gives a Monday-based index (Monday 0 to Sunday 6), and
            // adding 7 minus it lands on the next Monday. A Wednesday (index 2) moves 5 days, and
            // a Monday moves 7.
            if (Type == KpiFreqType.Week) return Time.AddDays(7 - ((int)Time.DayOfWeek + 6) % 7);
            if (Type == KpiFreqType.Moon) return new DateTime(Time.Year, Time.Month, 1).AddMonths(1);
            return Time.AddDays(1);
        }

        // 各门店每天的取数：Pay 取付款金额，ProdByCount 取数量，其余取商品金额
        private vmap QuerySale(KpiPlanAssessMeta Assess, DateTime Start, DateTime End, vstring Shops)
        {
            bool Pay = Assess.Type == KpiAssessType.Pay;
            string Value = Pay ? "d.PayAmt" : Assess.Type == KpiAssessType.ProdByCount ? "d.ItemCnt" : "d.ItemSum";
            // To is the day after End and is compared with a strict <, so the whole last day is
            // included.
            smap Param = new smap("From", Start.ToString("yyyy-MM-dd"), "To", End.AddDays(1).ToString("yyyy-MM-dd"));
            // Pay items join payment rows and the others join sale detail rows; the result has one
            // row per shop and sale day.
            string Sql = "SELECT m.ShopNo, DATE_FORMAT(m.OptTime,'%Y-%m-%d') SaleDay, SUM(" + Value + ") Value FROM Buy_SaleMaster m JOIN " + (Pay ? "Buy_SalePay" : "Buy_SaleDetail")
                + " d ON d.SID=m.SID WHERE m.OptTime>=@From AND m.OptTime<@To" + Filter(Param, "m.ShopNo", Shops.ToStr(","));
            Sql += Filter(Param, Pay ? "d.PayNo" : "d.ProdNo", Pay ? Assess.LimitPay : Assess.LimitProd);
            Sql += Filter(Param, "m.ExchType", Assess.LimitExchType);
            Sql += Filter(Param, "HOUR(m.OptTime)", Assess.HourRange);
            return m_DB.GetSqlQuery(Sql + " GROUP BY m.ShopNo, SaleDay", Param);
        }

        // 每个方案、门店（ShopList 空为全部）、考核期一行：完成值 = Σ 考核项取数 × 系数，进度 = 完成 / 目标 %
        public KpiActualList QueryActual(KpiPlanInfoList PlanList, string From, string To, vstring ShopList)
        {
            KpiActualList Result = new KpiActualList();
            foreach (KpiPlanInfoMeta Plan in PlanList.each())
            {
                bool EveryDay = Plan.FreqType == KpiFreqType.EveryDay;
                // EveryDay plans read per-day targets from KPI_PlanDay and the others read
                // KPI_PlanShop. Both are limited to ShopList unless it is empty, and a plan with
                // no target left is skipped.
                vmap Target = m_DB.GetSqlTable(EveryDay ? "KPI_PlanDay" : "KPI_PlanShop", new DBWhere("PlanNo", Plan.PlanNo), "ShopNo").Where(s => ShopList.size() == 0 || ShopList.find(s["ShopNo"]));
                if (Target.size() == 0) continue;
                // 查询区间与方案起止的交集
                DateTime Start = sys._DateTime(From == "" ? sys.GetDay() : From).Date, End = sys._DateTime(To == "" ? sys.GetDay() : To).Date;
                // An empty From or To means today. The plan's start or end replaces the range
                // bound only when it is tighter.
                if (Plan.StartTime != "" && sys._DateTime(Plan.StartTime) > Start) Start = sys._DateTime(Plan.StartTime);
                if (Plan.EndTime != "" && sys._DateTime(Plan.EndTime) < End) End = sys._DateTime(Plan.EndTime);
                vmap Assess = m_DB.GetSqlTable("KPI_PlanAssess", new DBWhere("PlanNo", Plan.PlanNo), "PID");
                vector<vmap> Sale = new vector<vmap>();
                // Sale[i] holds item i's daily totals, in the same PID order as Assess, so the
                // index pairs them below.
                foreach (smap Item in Assess.each()) Sale.Add(QuerySale(new KpiPlanAssessMeta(Item), Start, End, Target.Tovstring("ShopNo")));
                // Each pass covers Begin to the day before Next, cut at End, so the first and last
                // periods can be partial. For example, a weekly range starting on a Wednesday
                // gives a Wednesday-to-Sunday first period.
                for (DateTime Begin = Start, Next = Start; Begin <= End; Begin = Next)
                {
                    Next = NextTime(Plan.FreqType, Begin);
                    string Day1 = Begin.ToString("yyyy-MM-dd"), Day2 = (Next > End ? End : Next.AddDays(-1)).ToString("yyyy-MM-dd");
                    // For EveryDay, only target rows whose TargetDay equals Begin's day of month
                    // are used, so a day yields rows only for shops with a target set for that day
                    // number.
                    foreach (smap Shop in Target.Where(s => !EveryDay || s["TargetDay"].ToInt() == Begin.Day).each())
                    {
                        KpiActualMeta Row = new KpiActualMeta() { PlanNo = Plan.PlanNo, ShopNo = Shop["ShopNo"], TargetDay = Day1, TargetValue = Shop["TargetValue"].ToDouble() };
                        vmap SubData = new vmap();
                        for (int i = 0; i < Assess.size(); i++)
                        {
                            // SaleDay strings are yyyy-MM-dd, so string comparison gives date
                            // order.
                            double Value = Sale[i].Where(s => s["ShopNo"] == Row.ShopNo && string.Compare(s["SaleDay"], Day1) >= 0 && string.Compare(s["SaleDay"], Day2) <= 0).GetSum("Value");
                            // For example, an item value of 1000 with Coef 0.5 adds 500.
                            Row.ActualValue += Value * Assess[i]["Coef"].ToDouble();
                            SubData.Add(new smap("Name", Assess[i]["Name"], "Type", Assess[i]["Type"], "Coef", Assess[i]["Coef"].ToDouble(), "Value", Value));
                        }
                        // For example, an actual of 850 against a target of 1000 gives 85.
                        Row.ActualSpeed = Row.TargetValue > 0 ? Math.Round(Row.ActualValue / Row.TargetValue * 100, 2) : 0;
                        Row.SubData = sys.vmapTostring(SubData);
                        Result.Add(Row);
                    }
                }
            }
            return Result;
        }
    }
}
