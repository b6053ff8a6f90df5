// DevExpress 替身（stand-in）：看板 DashboardViewer 不做图表，只把各数据集逐页显示为表格
using System.Data;
using System.Windows.Forms;

namespace DevExpress.DashboardWin
{
    public class DashboardViewer : TabControl
    {
        // 每个表一页，页名为表名
        public void SetData(DataSet Data)
        {
            TabPages.Clear();
            foreach (DataTable Table in Data.Tables)
            {
                TabPage Page = new TabPage(Table.TableName);
                Page.Controls.Add(new DataGridView() { Dock = DockStyle.Fill, DataSource = Table, ReadOnly = true, AllowUserToAddRows = false });
                TabPages.Add(Page);
            }
        }
    }
}
