/*
 * Gives access to the cost setup tables on the server database: categories and items, each looked
 * up by number and name, plans, and plan items. Static methods supply the code-to-label maps used
 * for collection type, frequency and limit type. GetSubList joins items to a plan's item rows to
 * find what the plan collects, and GetPlanShop resolves which shops fill in a plan.
 */
using ModuBase;
using ModuData;
using ModuHandleBase;

namespace ModuHandleAnaly
{
    // 费用设置：类别、项目、填报方案
    public class CostOpera
    {
        public TableInfo<BaseMeta> SubCate;
        public TableInfo<BaseMeta> SubInfo;
        public TableInfo<CostPlanInfoMeta> PlanInfo;
        public CostPlanItemTable PlanItem;

        private BaseDB m_DB;
        private ShopOpera m_ShopOpera;

        public CostOpera(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
            m_ShopOpera = new ShopOpera(Connect);
            SubCate = new TableInfo<BaseMeta>(m_DB, "Cost_SubCate", "CateNo", "CateName");
            SubInfo = new TableInfo<BaseMeta>(m_DB, "Cost_SubInfo", "SubNo", "SubName");
            PlanInfo = new TableInfo<CostPlanInfoMeta>(m_DB, "Cost_PlanInfo", "PlanNo", "PlanName");
            PlanItem = new CostPlanItemTable(m_DB);
        }

        public static smap GetCollTypeMap()
        {
            return new smap(sys._i(CostPlanCollType.Shop), "门店填报", sys._i(CostPlanCollType.Total), "汇总填报");
        }

        public static smap GetFreqTypeMap()
        {
            // Frequency codes are the fixed strings "0" to "2" and are not tied to an enum.
            return new smap("0", "每日", "1", "每周", "2", "每月");
        }

        public static smap GetSubLimitMap()
        {
            return new smap(sys._i(CostSubLimitTyep.None), "不限制", sys._i(CostSubLimitTyep.Range), "金额范围", sys._i(CostSubLimitTyep.DefinitionData), "固定金额");
        }

        // 方案的填报项目
        public CostSubInfoList GetSubList(string PlanNo)
        {
            DBJoin Join = new DBJoin();
            Join.AddTab("Cost_SubInfo", "SubNo,SubName,CateNo,LimitTyep,LimitMin,LimitMax,LimitTemp", "SubNo", null, null);
            // This table adds no output columns; it only links items by SubNo to the item rows of
            // the given plan.
            Join.AddTab("Cost_PlanItem", "", "SubNo", new DBWhere("PlanNo", PlanNo), null);
            CostSubInfoList List = new CostSubInfoList();
            List.AddRange(m_DB.GetSqlJOIN(Join));
            return List;
        }

        // 方案的填报门店：未指定为全部门店
        public vstring GetPlanShop(CostPlanInfoMeta Plan)
        {
            vstring List = sys.separ(Plan.CollShop, ',');
            // A CollShop of "S01,S02" gives those two shops; when CollShop yields no entries,
            // every shop key from ShopOpera is used.
            return List.size() > 0 ? List : m_ShopOpera.GetShopMap().GetKay();
        }
    }
}
