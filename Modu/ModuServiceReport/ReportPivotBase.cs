/*
 * Turns a summary query into a cross table. CreateReportSet picks the summary mode and asks the
 * subclass for the pivot layout, the columns and the query for that mode. It keeps the layout and
 * columns for GetGridData, which ReportBase calls right after it, so GetGridData depends on a
 * prior CreateReportSet.
 */
using System.Collections.Generic;
using ModuBase;
using ModuHandleReport;

namespace ModuServiceReport
{
    // 透视报表：CreateQuery 取数，CreatePivot 给出行、列、值，CreateColumn 给出标题、格式与合计
    public abstract class ReportPivotBase : ReportBase
    {
        protected ReportQuery m_Query;
        private PivotParam m_Pivot;
        private SourceColumn m_Column;

        protected abstract PivotParam CreatePivot(string Kay);

        protected abstract SourceColumn CreateColumn(string Kay);

        protected abstract SourceQuery CreateQuery(string Kay);

        public override ReportSet CreateReportSet(smap Query)
        {
            string Kay = Query["View"] == "" ? GetParam().Group.GetKay().GetTop() : Query["View"];
            // A fresh ReportQuery is made on each call, before the subclass hooks run, so
            // CreateQuery can fill m_Query for this mode.
            m_Query = new ReportQuery();
            m_Query.SetWhereMaster("AuditFlag");        // WhereType.AuditType 的条件在主表
            m_Pivot = CreatePivot(Kay);
            m_Column = CreateColumn(Kay);
            ReportSet Set = new ReportSet();
            Set.ReportList.Add(new ReportItem() { Source = new SourceSet() { Data = CreateQuery(Kay).GetData(Query) } });
            return Set;
        }

        // 交叉表：RowArea 各列成行，ColumnArea 的值成列，DataArea 求和；DataArea 有合计时末行为合计
        protected override vmap GetGridData(ReportItem Item, out smap Column)
        {
            string ColumnKay = m_Pivot.ColumnArea.GetTop(), DataKay = m_Pivot.DataArea.GetTop();
            Column = new smap();
            foreach (string Kay in m_Pivot.RowArea) Column.Add(Kay, m_Column.Title[Kay]);
            vmap Result = new vmap();
            Dictionary<string, smap> Index = new Dictionary<string, smap>();
            // Total labels only the first RowArea column with 合计. It is appended only when DataKay
            // is listed in FooterSum.
            smap Total = new smap(m_Pivot.RowArea.GetTop(), "合计");
            foreach (smap Row in Item.Source.Data.each())
            {
                // Rows whose RowArea values all match, joined by tabs into one key, merge into one
                // grid row. Index finds that row, and Result keeps the order in which rows first
                // appear.
                string Kay = string.Join("\t", m_Pivot.RowArea.ConvertAll(s => Row[s]));
                if (!Index.ContainsKey(Kay))
                {
                    Index.Add(Kay, new smap());
                    // Fields with a Format entry are parsed as dates and shown as yyyy-MM-dd.
                    foreach (string Field in m_Pivot.RowArea) Index[Kay].Add(Field, m_Column.Format.find(Field) ? sys._DateTime(Row[Field]).ToString("yyyy-MM-dd") : Row[Field]);
                    Result.Add(Index[Kay]);
                }
                Column.Add(Row[ColumnKay], Row[ColumnKay]);
                // Each distinct ColumnArea value becomes a column, and its DataArea values are
                // summed per grid row and into Total. For example, source rows (A, Bread, 2) and
                // (A, Bread, 1) give row A a Bread cell of 3.
                Index[Kay][Row[ColumnKay]] = (Index[Kay][Row[ColumnKay]].ToDouble() + Row[DataKay].ToDouble()).ToStr();
                Total[Row[ColumnKay]] = (Total[Row[ColumnKay]].ToDouble() + Row[DataKay].ToDouble()).ToStr();
            }
            if (m_Column.FooterSum.find(DataKay)) Result.Add(Total);
            return Result;
        }
    }
}
