/*
 * Builds the cost-filling statistics report as a cross table: one row per shop or per date, one
 * column per cost item name, and summed cost values in the cells. InitParam registers the two
 * grouping keys and the filters. The chosen key then drives CreatePivot for the row layout and
 * CreateQuery for the grouped join over the master and detail tables.
 */
using ModuBase;
using ModuServiceView;
using ModuServiceReport;
using ModuHandleBase;
using ModuHandleReport;
using ModuHandleAnaly;
using ModuHandleCard;

//费用填报统计
//==================================================
namespace ModuServiceViewAnaly
{
    class CostReportView : ReportPivotBase
    {
        //报表操作
        private CostOpera m_CostOpera;

        protected override void InitParam(ReportParam Param)
        {
            // Created first because the plan filter below reads its plan map.
            m_CostOpera = new CostOpera(m_Connect);

            //视图参数
            Param.Title = "费用填报统计";
            //汇总方式
            Param.Group.Add("ShopNo", "门店汇总");
            Param.Group.Add("CostDate", "日期汇总");
            //查询条件
            Param.Where.AddDateRange("CostDate", "时间");
            Param.Where.AddComboBox("PlanNo", "方案", m_CostOpera.PlanInfo.GetMap());
            Param.Where.Add(WhereType.AuditType);
        }
        protected override PivotParam CreatePivot(string Kay)
        {
            PivotParam Param = new PivotParam();
            Param.Type = PivotType.CrossTable;

            // These branches match the two group keys registered in InitParam; for ShopNo the row
            // shows both the shop number and its name.
            if (Kay == "ShopNo")
            {
                Param.RowArea = new vstring("ShopNo", "ShopName");
            }
            else if (Kay == "CostDate")
            {
                Param.RowArea = new vstring("CostDate");
            }
            // Each distinct SubName becomes its own column, so a shop with rent and power entries
            // gets one cell for each.
            Param.ColumnArea = new vstring("SubName");
            Param.DataArea = new vstring("SubValue");

            return Param;
        }
        protected override SourceColumn CreateColumn(string Kay)
        {
            SourceColumn Column = new SourceColumn();

            Column.Add("ShopNo", "门店编号");
            Column.Add("ShopName", "门店名称");
            Column.Add("CostDate", "费用日期", SourceFieldFormat.DateTime1);
            Column.Add("SubName", "名称");
            Column.Add("SubValue", "费用");

            Column.SetFooterSum("SubValue", SourceSumType.All);

            return Column;
        }
        protected override SourceQuery CreateQuery(string Kay)
        {
            m_Query.Init("Cost_FillMaster", "Cost_FillDetail");
            m_Query.SetSum("SubValue");
            // Each grouping sums SubValue by its key plus SubName, which gives the per-item totals
            // that the pivot spreads into columns.
            m_Query.Add("ShopNo", "ShopNo", "SubName");
            m_Query.Add("CostDate", "CostDate", "SubName");
            m_Query.SetWhereMaster("CostDate,ShopNo,PlanNo");

            SourceQuery SumQuery = new SourceQuery(m_Connect, m_Query.GetJoin(Kay));

            return SumQuery;
        }
    }
}
