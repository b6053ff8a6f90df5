/*
 * Dialog for checking rows of table TabName. Above the checkable list sit a text filter and an
 * optional date range, and a query runs when the dialog opens and on each click. The checked rows
 * are kept when the dialog is confirmed.
 */
using System.Windows.Forms;
using ModuBase;
using ModuControl;
using ModuData;

namespace ModuServiceControl
{
    // 单据勾选：按条件查表 TabName，可按单号、时间再筛选，勾选多行
    public class TabQuerySelectView
    {
        /// <summary>
        /// ExchKey and TimeKey are the filtered columns and ExchName and TimeName their labels.
        /// Where is the fixed base condition, and Display holds per-column display maps for the
        /// list.
        /// </summary>
        public class QueryData
        {
            public string TabName = "";
            public smap Column = new smap();
            public map<string, smap> Display = new map<string, smap>();
            public string ExchKey = "";
            public string ExchName = "";
            public string TimeKey = "";
            public string TimeName = "";
            public DBWhere Where = new DBWhere();
        }

        private ConnectManag m_Connect;
        private QueryData m_Query;
        private vmap m_Check = new vmap();

        public TabQuerySelectView(ConnectManag Connect, QueryData Query)
        {
            m_Connect = Connect;
            m_Query = Query;
        }

        public bool Show()
        {
            ListViewData List = new ListViewData();
            List.SetShowCheck();
            List.InstColumn(m_Query.Column);
            foreach (var Item in m_Query.Display.each()) List.SetColumnDisplay(Item.Key, Item.Value);
            TextBox Exch = new TextBox() { Width = 120 };
            DateTimePicker Start = new DateTimePicker() { Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd", Width = 120, ShowCheckBox = true, Checked = false };
            DateTimePicker End = new DateTimePicker() { Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd", Width = 120 };
            Button Query = new Button() { Text = "查询" };
            System.Action Run = () =>
            {
                // Each run starts from a merge of the base Where and then adds the current
                // filters.
                DBWhere Where = DBWhere.Merge(m_Query.Where, null);
                // Matches number text with a LIKE condition on ExchKey.
                if (Exch.Text != "") Where.AddLike(m_Query.ExchKey, Exch.Text);
                // The date range applies only when the start box is ticked. The end date reaches
                // 23:59:59, so that whole day is included.
                if (Start.Checked) Where.Add(m_Query.TimeKey, Start.Value.ToString("yyyy-MM-dd"), End.Value.ToString("yyyy-MM-dd") + " 23:59:59");
                // Results are ordered by TimeKey.
                List.SetData(m_Connect.GetServerDB().GetSqlTable(m_Query.TabName, Where, m_Query.TimeKey));
            };
            Query.Click += (s, e) => Run();
            Run();
            FlowLayoutPanel Top = new FlowLayoutPanel() { Dock = DockStyle.Top, Height = 32 };
            Top.Controls.AddRange(new Control[] { new Label() { Text = m_Query.ExchName, AutoSize = true }, Exch, new Label() { Text = m_Query.TimeName, AutoSize = true }, Start, End, Query });
            using (DialogForm Form = new DialogForm("选择单据", 800, 500))
            {
                Form.AddView(List.GetControl());
                Form.Controls.Add(Top);
                // Cancel returns false and keeps the previous selection.
                if (!Form.ShowWind(null)) return false;
                m_Check = List.GetMultiSelect();
                return true;
            }
        }

        public vmap GetCheckData()
        {
            return m_Check;
        }
    }
}
