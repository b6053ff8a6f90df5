/*
 * Shows the rows of a vmap in a grid so the user can pick keys, either one row at a time or by
 * ticking a checkbox column, with a text box above it that hides rows that don't match. The
 * constructor builds the columns and rows and tags each row with its source smap. ShowWind marks
 * the keys already in Value once the dialog appears. OnAccept is set as the dialog's Confirm and
 * is also called on double-click in single mode; it rebuilds Value from the grid.
 */
using System.Windows.Forms;
using ModuBase;

namespace ModuControl
{
    // 弹出选择：列表单选或勾选多选，上方输入过滤
    public class PopupSelect : DialogForm
    {
        private DataGridView m_Grid = new DataGridView();
        private TextBox m_Filter = new TextBox() { Dock = DockStyle.Top };
        /// <summary>
        /// Column of each row's smap whose value is the key that is put into Value.
        /// </summary>
        private string m_KayField;
        private bool m_Check;

        public vstring Value = new vstring();   //选中的键

        public PopupSelect(string Title, vmap Data, smap Column, string KayField, bool Check) : base(Title, 480, 400)
        {
            m_KayField = KayField;
            m_Check = Check;

            m_Grid.Dock = DockStyle.Fill;
            m_Grid.AllowUserToAddRows = m_Grid.AllowUserToDeleteRows = m_Grid.RowHeadersVisible = false;
            m_Grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            m_Grid.MultiSelect = false;
            m_Grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            // In check mode the checkbox column is column 0, and ShowWind and OnAccept read it by
            // index.
            if (Check) m_Grid.Columns.Add(new DataGridViewCheckBoxColumn() { Name = "#Check", HeaderText = "", Width = 30, AutoSizeMode = DataGridViewAutoSizeColumnMode.None });
            foreach (var Item in Column.each()) m_Grid.Columns.Add(new DataGridViewTextBoxColumn() { Name = Item.Key, HeaderText = Item.Value, ReadOnly = true });
            foreach (smap Row in Data.each())
            {
                int Index = m_Grid.Rows.Add();
                m_Grid.Rows[Index].Tag = Row;
                foreach (var Item in Column.each()) m_Grid.Rows[Index].Cells[Item.Key].Value = Row[Item.Key];
            }
            // Double-click accepts only in single mode and only on a data row, because the header
            // row has RowIndex -1.
            m_Grid.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0 && !m_Check && OnAccept()) DialogResult = DialogResult.OK; };
            m_Filter.TextChanged += (s, e) => OnFilter();
            Confirm = OnAccept;
            AddView(m_Grid);
            Controls.Add(m_Filter);
        }

        // 弹窗，确定返回 true，选中的键在 Value
        public bool ShowWind()
        {
            Shown += (s, e) =>
            {
                foreach (DataGridViewRow Row in m_Grid.Rows)
                {
                    // Ticks rows whose key is already in Value; in single mode a matching row
                    // becomes current, and with MultiSelect off the last match wins.
                    bool Find = Value.find(((smap)Row.Tag)[m_KayField]);
                    if (m_Check) Row.Cells[0].Value = Find;
                    else if (Find) m_Grid.CurrentCell = Row.Cells[0];
                }
            };
            return ShowWind(null);
        }

        private void OnFilter()
        {
            string Text = m_Filter.Text.Trim();
            // Clears the current cell first, so that no selection is left on a row the filter may
            // hide.
            m_Grid.CurrentCell = null;
            foreach (DataGridViewRow Row in m_Grid.Rows)
            {
                bool Show = Text == "";
                // A row stays visible when the trimmed filter is empty or any string cell contains
                // it, with a case-sensitive match; checkbox cells hold bools and never match.
                foreach (DataGridViewCell Cell in Row.Cells) Show = Show || (Cell.Value is string && ((string)Cell.Value).Contains(Text));
                Row.Visible = Show;
            }
        }

        // 取出选中的键，单选时须有选中
        private bool OnAccept()
        {
            // Commits a checkbox that is still being edited, so its new tick is read below.
            m_Grid.EndEdit();
            Value = new vstring();
            foreach (DataGridViewRow Row in m_Grid.Rows)
            {
                // In single mode a selected row hidden by the filter does not count.
                bool Pick = m_Check ? Row.Cells[0].Value is bool && (bool)Row.Cells[0].Value : Row.Selected && Row.Visible;
                if (Pick) Value.Add(((smap)Row.Tag)[m_KayField]);
            }
            // Check mode accepts even when nothing is ticked and Value is empty; single mode needs
            // one visible selected row.
            return m_Check || Value.size() > 0;
        }
    }
}
