/*
 * Combines a query bar with a dashboard viewer, and gets everything through IDashboard. Init
 * builds one input per condition in Sort order, docks the bar above the viewer and runs a first
 * query. Each query collects the bar's values and asks the dashboard for data. It then fills a
 * DataSet with the sets in the order given by the dashboard's layout text.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.DashboardWin;
using ModuBase;
using ModuData;
using ModuHandleBI;
using ModuViewBind;
using ModuViewBox;

namespace ModuServiceBI
{
    // 分析看板：查询条件栏 + 看板；查询时向 IDashboard 取数，按布局顺序显示各数据集
    public class FormAnaly : UserControl
    {
        /// <summary>
        /// Implemented by the host: data for a query, the condition list, the title and the layout
        /// text. Load's result is read as comma-separated data set names.
        /// </summary>
        public interface IDashboard
        {
            AnalyTableList GetData(smap Query);
            DesignWhereList GetWhere();
            string GetName();
            string Load();
        }

        private IDashboard m_Dashboard;
        private ConnectManag m_Connect;
        private QueryViewBind m_QueryView;
        private DashboardViewer m_Viewer = new DashboardViewer() { Dock = DockStyle.Fill };

        public FormAnaly(IDashboard Dashboard)
        {
            m_Dashboard = Dashboard;
        }

        public void Init(ConnectManag Connect)
        {
            m_Connect = Connect;
            Text = m_Dashboard.GetName();
            m_QueryView = new QueryViewBind(OnQuery);
            foreach (DesignWhereMeta Where in m_Dashboard.GetWhere().OrderBy(s => s.Sort)) AddWhere(Where);
            Control Bar = m_QueryView.GetControl();
            Bar.Dock = DockStyle.Top;
            Controls.Add(m_Viewer);
            Controls.Add(Bar);
            // The first query runs with the bar's starting values, so empty date conditions get
            // their defaults in GetQuery.
            OnQuery("");
        }

        // 偏移条件不输入；选择类为下拉，日期区间为两个日期，其余为文本（空取默认）
        private void AddWhere(DesignWhereMeta Where)
        {
            // Offset conditions are derived from other fields, so they get no input.
            if (Where.Type == DesignWhereType.DiffSum) return;
            if (DesignSource.IsRange(Where)) m_QueryView.AddDateTime(Where.Name, Where.Field);
            else if (sys.IsIn(Where.Type, DesignWhereType.Compile, DesignWhereType.Rule, DesignWhereType.Screen, DesignWhereType.Filter)) m_QueryView.AddComboBox(Where.Name, Where.Field, GetItems(Where));
            else m_QueryView.AddText(Where.Name, Where.Field);
        }

        // 选择类条件的选项：固定数据或 SQL 的结果（Kay,Name），首项为全部
        private smap GetItems(DesignWhereMeta Where)
        {
            // SQL results are used by their Kay and Name columns, the same shape the fixed text is
            // parsed into.
            vmap Data = Where.BindType == sys._i(DesignDataBindType.Sql) ? m_Connect.GetServerDB().GetSqlQuery(Where.BindSql, null) : sys.stringTovvector(Where.BindFixed).ToVmap("Kay,Name");
            // The empty key comes first, so choosing it leaves the condition empty.
            smap Result = new smap("", "全部");
            Result.Add(Data.Tosmap("Kay", "Name"));
            return Result;
        }

        private void OnQuery(string Kay)
        {
            AnalyTableList Data;
            try
            {
                // Any failure while fetching is shown as an error and leaves the viewer's current
                // data in place.
                Data = m_Dashboard.GetData(m_QueryView.GetData());
            }
            catch (Exception Ex)
            {
                MessageView.Error(Ex.Message);
                return;
            }
            DataSet Set = new DataSet();
            foreach (string Name in sys.separ(m_Dashboard.Load(), ','))
            {
                // Names absent from the data and repeated names are skipped, so each set appears
                // at most once, and sets not named in the layout are not shown.
                if (!Data.find(Name) || Set.Tables.Contains(Name)) continue;
                DataTable Table = sys.GetDataTable(Data[Name]);
                Table.TableName = Name;
                Set.Tables.Add(Table);
            }
            m_Viewer.SetData(Set);
        }
    }
}
