/*
 * Base for a report view whose parameters come once from the subclass through GetParam. Show
 * builds a query bar from them above a read-only grid. Each query passes the bar's values to
 * CreateReportSet, gives the first report item to GetGridData, and rebuilds the grid from the
 * column map and rows it returns.
 */
using System.Windows.Forms;
using ModuBase;
using ModuHandleReport;
using ModuServiceControl;
using ModuServiceView;
using ModuViewBind;

namespace ModuServiceReport
{
    // 报表视图：查询栏（汇总方式、门店、InitParam 的条件）与结果表格
    public abstract class ReportBase : BaseView
    {
        private ReportParam m_Param;
        private QueryViewBind m_QueryView;
        private DataGridView m_Grid;

        protected abstract void InitParam(ReportParam Param);

        // Query：条件值，"View" 为汇总方式
        public abstract ReportSet CreateReportSet(smap Query);

        // 表格的行与列（列键 → 标题）
        protected abstract vmap GetGridData(ReportItem Item, out smap Column);

        /// <summary>
        /// Built lazily: InitParam runs only on the first call, and later calls return the cached
        /// object.
        /// </summary>
        protected ReportParam GetParam()
        {
            if (m_Param != null) return m_Param;
            m_Param = new ReportParam();
            InitParam(m_Param);
            return m_Param;
        }

        public ParamViewMeta GetMenuView()
        {
            MenuView View = new MenuView();
            View.Add(MenuView.ItemType.View, "View", "汇总方式", GetParam().Group);
            return new ParamViewMeta() { View = View, Tree = GetParam().Tree, Where = GetParam().Where };
        }

        public override void Show()
        {
            m_QueryView = new QueryViewBind(OnQuery);
            m_QueryView.AddComboBox("汇总方式", "View", GetParam().Group);
            m_QueryView.AddSelectList("门店", GetParam().Tree.GetTreeItem().Kay, new ShopSelectView(m_Connect));
            foreach (MenuWhere.ItemMeta Item in GetParam().Where.GetList().each())
            {
                // Date ranges get a date picker. Every other condition gets a combo of its Info
                // map, with an empty key labelled 全部 placed first, so an empty value means no
                // filter.
                if (Item.Type == MenuWhere.ItemType.DateRange) m_QueryView.AddDateTime(Item.Name, Item.Kay);
                else m_QueryView.AddComboBox(Item.Name, Item.Kay, Item.Info.Mixin("", "全部", MixinPosit.First));
            }
            m_Grid = new DataGridView() { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };
            Control Query = m_QueryView.GetControl();
            Query.Dock = DockStyle.Top;
            Panel Form = new Panel() { Text = GetParam().Title };
            // The Fill grid is added before the Top-docked bar. WinForms docks the last-added
            // control first, so the bar keeps the top strip and the grid takes the rest.
            Form.Controls.Add(m_Grid);
            Form.Controls.Add(Query);
            AddChildForm(Form);
        }

        private void OnQuery(string Kay)
        {
            smap Column;
            vmap Data = GetGridData(CreateReportSet(m_QueryView.GetData()).ReportList.GetTop(), out Column);
            m_Grid.Columns.Clear();
            foreach (var Item in Column.each()) m_Grid.Columns.Add(Item.Key, Item.Value);
            // Cells follow the key order of Column, so each value lines up with the header added
            // above.
            foreach (smap Row in Data.each()) m_Grid.Rows.Add(Column.GetKay().ConvertAll(s => (object)Row[s]).ToArray());
        }
    }
}
