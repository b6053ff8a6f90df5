/*
 * Finds the gift plans that the chosen discount plans unlock and loads each plan's gifts.
 * GetGivePlan reads the active Give_PlanInfo rows for the selected PrefNos and drops plans tied to
 * a payment method the order does not use. LoadPlan then fills each plan with products, meal
 * products and tickets from three tables. Plans left with nothing to give are dropped, so callers
 * get only plans with at least one gift. The draw overload reuses the same path with no payments.
 */
using ModuBase;
using ModuData;
using ModuHandleBase;
using ModuHandleDisc;
using ModuHandlePay;
using ModuHandleTicket;

namespace ModuHandleGive
{
    // 赠送方案：Give_PlanInfo 挂在优惠方案（PrefNo）上，PayNo 非空时须有该付款方式；
    // 商品 Give_PlanProd（RangeNo 分组），组合商品 Give_PlanMeal（MealNo 分组），券 Give_PlanTicket
    public class GiveCalcu
    {
        private BaseDB m_DB;
        private ProdOpera m_ProdOpera;

        public GiveCalcu(ConnectManag Connect, string ShopNo)
        {
            m_DB = Connect.GetServerDB();
            m_ProdOpera = new ProdOpera(Connect);
        }

        public GivePlanList GetGivePlan(ExchType Type, DiscSelectList DiscList, PayList PayList)
        {
            GivePlanList List = new GivePlanList();
            // With no discount plan selected, no query runs and the empty list is returned.
            if (DiscList.size() == 0) return List;
            vstring PayNo = PayList.Tovstring(s => s.PayNo);
            DBWhere Where = new DBWhere("PrefNo", DiscList.Tovstring(s => s.PrefNo));
            Where.Add("State", "1");
            foreach (smap Row in m_DB.GetSqlTable("Give_PlanInfo", Where, "PrefNo").each())
            {
                // A plan bound to a payment method is kept only if some payment uses that PayNo,
                // while an empty PayNo matches any order; for example, a row with PayNo "3" is
                // skipped when the payments are "0" and "1".
                if (Row["PayNo"] != "" && !PayNo.find(Row["PayNo"])) continue;
                GivePlanMeta Plan = new GivePlanMeta();
                Plan.SetValue(Row);
                LoadPlan(Plan);
                if (Plan.IsGivePlan()) List.Add(Plan);
            }
            return List;
        }

        // 抽奖的奖品：中奖方案的赠送，名称为抽奖名；没有为 null
        public GivePlanMeta GetGivePlan(string DrawNo, string DrawName, DiscSelectList DiscList)
        {
            // An empty PayList means only plans with an empty PayNo pass the payment check; of
            // those, the first in PrefNo order is taken.
            GivePlanMeta Plan = GetGivePlan(ExchType.Sale, DiscList, new PayList()).GetTop();
            if (Plan != null) Plan.PrefName = DrawName;
            return Plan;
        }

        private void LoadPlan(GivePlanMeta Plan)
        {
            DBWhere Where = new DBWhere("PrefNo", Plan.PrefNo);
            foreach (smap Row in m_DB.GetSqlTable("Give_PlanProd", Where, "RangeNo,ProdNo").each())
            {
                // Lists are created only when a row exists, which keeps the null checks in
                // IsGivePlan meaningful.
                if (Plan.ProdRange == null) Plan.ProdRange = new BaseMetaList<ProdRangeMeta>();
                // Rows are grouped by RangeNo, and Num comes from the first row of each group, so
                // Num on later rows of the same range is not read.
                ProdRangeMeta Range = Plan.ProdRange.FindItem(s => s.RangeNo == Row["RangeNo"]);
                if (Range == null)
                {
                    Range = new ProdRangeMeta() { RangeNo = Row["RangeNo"], Num = Row["Num"].ToDouble(), ProdList = new ProdList() };
                    Plan.ProdRange.Add(Range);
                }
                ProdMeta Prod = m_ProdOpera.FindProdInfo(Row["ProdNo"]);
                // A product FindProdInfo cannot find is skipped, but its range stays, possibly
                // with an empty ProdList.
                if (Prod != null) Range.ProdList.Add(Prod);
            }
            foreach (smap Row in m_DB.GetSqlTable("Give_PlanMeal", Where, "MealNo,ProdNo").each())
            {
                if (Plan.ProdMeal == null) Plan.ProdMeal = new ProdMealList();
                ProdMealMeta Meal = Plan.ProdMeal.FindItem(s => s.MealNo == Row["MealNo"]);
                if (Meal == null)
                {
                    Meal = new ProdMealMeta() { MealNo = Row["MealNo"] };
                    Plan.ProdMeal.Add(Meal);
                }
                ProdMeta Prod = m_ProdOpera.FindProdInfo(Row["ProdNo"]);
                // Unlike ranges, each meal row carries its own quantity for its product.
                if (Prod != null) Meal.ProdList.Add(new ProdMealItemMeta() { ProdInfo = Prod, Num = Row["Num"].ToDouble() });
            }
            // The inner join drops ticket rows whose TypeNo has no Ticket_TypeInfo row; the joined
            // type columns fill TicketTypeMeta and g.Num gives the ticket count.
            vmap Ticket = m_DB.GetSqlQuery("SELECT g.TypeNo, g.Num, t.* FROM Give_PlanTicket g JOIN Ticket_TypeInfo t ON t.TypeNo = g.TypeNo WHERE g.PrefNo = @PrefNo ORDER BY g.TypeNo", new smap("PrefNo", Plan.PrefNo));
            foreach (smap Row in Ticket.each())
            {
                if (Plan.TicketRange == null) Plan.TicketRange = new BaseMetaList<TicketRangeMeta>();
                TicketTypeMeta Type = new TicketTypeMeta();
                Type.SetValue(Row);
                Plan.TicketRange.Add(new TicketRangeMeta() { TicketType = Type, TypeNo = Type.TypeNo, TypeName = Type.TypeName, Num = Row["Num"].ToInt() });
            }
        }
    }
}
