/*
 * Lists one plan's cost items from Cost_PlanItem by PlanNo, ordered by SubNo, through the BaseDB
 * given to the constructor.
 */
using ModuBase;

namespace ModuHandleAnaly
{
    // 方案项目表 Cost_PlanItem
    public class CostPlanItemTable
    {
        private BaseDB m_DB;

        public CostPlanItemTable(BaseDB DB)
        {
            m_DB = DB;
        }

        public CostPlanItemList GetList(string PlanNo)
        {
            CostPlanItemList List = new CostPlanItemList();
            List.AddRange(m_DB.GetSqlTable("Cost_PlanItem", new DBWhere("PlanNo", PlanNo), "SubNo"));
            return List;
        }
    }
}
