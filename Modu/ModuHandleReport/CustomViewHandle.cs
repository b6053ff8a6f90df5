/*
 * Builds the parameter view and the result set of one custom report. GetParamView sets up the shop
 * tree and the date range, and GetReportView runs the stored SQL with the query map as its
 * parameters.
 */
using ModuBase;
using ModuData;

namespace ModuHandleReport
{
    // 自定义报表的参数与数据：CustomSql 以 @OptTime、@OptTimeEnd（日期区间）、@ShopNo（逗号分隔的门店）为参数
    public class CustomViewHandle
    {
        private ConnectManag m_Connect;
        private CustomInfoMeta m_Info;

        public CustomViewHandle(ConnectManag Connect, CustomInfoMeta Info)
        {
            m_Connect = Connect;
            m_Info = Info;
        }

        public ParamViewMeta GetParamView()
        {
            // The shop tree fills ShopNo and the date range fills OptTime and OptTimeEnd, matching
            // the parameter names the SQL uses.
            ParamViewMeta Result = new ParamViewMeta() { View = new MenuView(), Tree = new TreeWhere(TreeWhere.ItemType.Shop, "ShopNo"), Where = new MenuWhere() };
            Result.Where.AddDateRange("OptTime", "日期");
            return Result;
        }

        public ReportSet GetReportView(smap Query)
        {
            // Query values go in as SQL parameters, and the whole result becomes the report's
            // single item.
            vmap Data = m_Connect.GetServerDB().GetSqlQuery(m_Info.CustomSql, Query);
            ReportSet Result = new ReportSet();
            Result.ReportList.Add(new ReportItem() { Source = new SourceSet() { Data = Data } });
            return Result;
        }
    }
}
