/*
 * Type picks the sales figure and Coef weights it in the plan total. LimitProd, LimitPay,
 * LimitExchType and HourRange narrow the counted sales, and the smap constructor fills the item
 * from a KPI_PlanAssess row.
 */
using ModuBase;

namespace ModuHandleAnaly
{
    // 考核项 KPI_PlanAssess；限制为逗号分隔，空为不限
    public class KpiPlanAssessMeta : BaseMeta
    {
        public string Name { get; set; } = "";
        public KpiAssessType Type { get; set; }
        public double Coef { get; set; }
        public string LimitProd { get; set; } = "";
        public string LimitPay { get; set; } = "";
        public string LimitExchType { get; set; } = "";
        public string HourRange { get; set; } = "";

        public KpiPlanAssessMeta()
        {
        }

        public KpiPlanAssessMeta(smap Info)
        {
            SetValue(Info);
        }
    }
}
