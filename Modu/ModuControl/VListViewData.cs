/*
 * Shows one record vertically: each field is a grid row with its title in column 0 and its value
 * in column 1, optionally under grey read-only group rows. The record is held in m_Data, and the
 * grid only displays it; field rows carry their key in Tag. Value cells start read-only until
 * SetEdit opens them. Combo fields are edited through a PopupSelect and other fields inline, and
 * every edit writes to m_Data before the row is redrawn. Edit and Column both return this object,
 * so either prefix reaches the same methods.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ModuBase;

namespace ModuControl
{
    // 纵向表格：每行一个字段（可按组），一条记录；Edit/Column 是同一对象的分组入口
    public class VListViewData
    {
        private DataGridView m_Grid = new DataGridView();
        private smap m_Column = new smap();                                 //字段：键→标题
        private smap m_Data = new smap();
        /// <summary>
        /// For each combo field, maps option key to display text, which ShowRow uses to turn stored
        /// keys into labels.
        /// </summary>
        private map<string, smap> m_Display = new map<string, smap>();
        private map<string, bool> m_Check = new map<string, bool>();        //下拉字段，true 为多选

        public VListViewData Edit { get { return this; } }
        public VListViewData Column { get { return this; } }

        public VListViewData()
        {
            m_Grid.Dock = DockStyle.Fill;
            m_Grid.AllowUserToAddRows = m_Grid.AllowUserToDeleteRows = m_Grid.RowHeadersVisible = m_Grid.ColumnHeadersVisible = false;
            m_Grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            m_Grid.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            m_Grid.Columns.Add(new DataGridViewTextBoxColumn() { Name = "Name", ReadOnly = true, FillWeight = 40 });
            m_Grid.Columns.Add(new DataGridViewTextBoxColumn() { Name = "Value" });   //只读按格设（Mono 下只读列的格改不回可编辑）
            m_Grid.CellClick += OnCellClick;
            // Editing starts from the raw value in m_Data rather than the display text, so what is
            // typed is stored as it is.
            m_Grid.CellBeginEdit += (s, e) => m_Grid[e.ColumnIndex, e.RowIndex].Value = m_Data[(string)m_Grid.Rows[e.RowIndex].Tag];
            // Committing stores the cell text (a null cell becomes "" through Convert.ToString)
            // and then redraws the row.
            m_Grid.CellEndEdit += (s, e) => SetValue(m_Grid.Rows[e.RowIndex], Convert.ToString(m_Grid[e.ColumnIndex, e.RowIndex].Value));
        }

        public Control GetControl()
        {
            return m_Grid;
        }

        public void InstColumn(smap Column)
        {
            foreach (var Item in Column.each()) AddRow(Item.Key, Item.Value);
        }

        // 按组的字段：组名 → 字段
        public void InstColumn(mmap Column)
        {
            foreach (var Group in Column.each())
            {
                // Group rows get no Tag, so ShowRow, SetEdit and OnCellClick pass over them.
                int Index = m_Grid.Rows.Add(Group.Key, "");
                m_Grid.Rows[Index].DefaultCellStyle.BackColor = Color.Gainsboro;
                m_Grid.Rows[Index].ReadOnly = true;
                InstColumn(Group.Value);
            }
        }

        public void SetAllowEdit()
        {
            // Joins every field key with commas so that SetEdit opens them all.
            SetEdit(m_Column.GetKay().ToStr(","));
        }

        public void SetEdit(string Kays)
        {
            vstring List = sys.separ(Kays, ',');
            foreach (DataGridViewRow Row in m_Grid.Rows) if (List.find(Row.Tag as string)) Row.Cells[1].ReadOnly = false;
        }

        public void SetComboBox(string Kay, smap Items)
        {
            m_Display.Add(Kay, Items);
            m_Check.Add(Kay, false);
        }

        // 多选下拉，值为逗号分隔的键
        public void SetCheckedComboBox(string Kay, smap Items)
        {
            m_Display.Add(Kay, Items);
            m_Check.Add(Kay, true);
        }

        public void SetData(smap Data)
        {
            m_Data = new smap() { Data };
            foreach (DataGridViewRow Row in m_Grid.Rows) ShowRow(Row);
        }

        // 第 Index 条记录（只有一条）
        public smap GetData(int Index)
        {
            // Commits a pending inline edit first, so CellEndEdit has written it to m_Data before
            // it is read.
            m_Grid.EndEdit();
            smap Result = new smap();
            // The result holds only the field keys added by InstColumn, even if the record given
            // to SetData had more.
            foreach (string Kay in m_Column.GetKay()) Result.Add(Kay, m_Data[Kay]);
            return Result;
        }

        private void AddRow(string Kay, string Name)
        {
            // A key that was already added is skipped, so a field listed in two groups appears
            // only once, under the first.
            if (m_Column.find(Kay)) return;
            m_Column.Add(Kay, Name);
            int Index = m_Grid.Rows.Add(Name, "");
            m_Grid.Rows[Index].Tag = Kay;
            m_Grid.Rows[Index].Cells[1].ReadOnly = true;
        }

        private void ShowRow(DataGridViewRow Row)
        {
            string Kay = Row.Tag as string;
            if (Kay == null) return;
            string Value = m_Data[Kay];
            // Combo values are shown as labels: a stored value of "1,3" with options {1:"Red",
            // 3:"Blue"} shows "Red,Blue", and an unknown key such as "7" shows as "7".
            if (m_Display.find(Kay)) Value = sys.separ(Value, ',').Tosmap(s => s, s => m_Display[Kay].Get(s, s)).GetValue().ToStr(",");
            Row.Cells[1].Value = Value;
        }

        private void SetValue(DataGridViewRow Row, string Value)
        {
            m_Data[(string)Row.Tag] = Value;
            ShowRow(Row);
        }

        private void OnCellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex != 1) return;
            DataGridViewRow Row = m_Grid.Rows[e.RowIndex];
            string Kay = Row.Tag as string;
            // Fields that are not combos need an editable cell; combo fields go on to the popup
            // whatever the cell's read-only setting.
            if (Kay == null || Row.Cells[1].ReadOnly && !m_Check.find(Kay)) return;
            if (!m_Check.find(Kay)) { m_Grid.BeginEdit(true); return; }
            // Text after this comment: 'Mono 单击当前格即开始编辑：先结束，免得编辑框的旧值在其后盖过所选的值'.
            m_Grid.EndEdit();   //Mono 单击当前格即开始编辑：先结束，免得编辑框的旧值在其后盖过所选的值
            // The popup lists the options as rows with Kay and Name, shows only Name under the
            // field's title, collects Kay, and allows several picks when the field was set with
            // SetCheckedComboBox.
            using (PopupSelect Form = new PopupSelect(m_Column[Kay], m_Display[Kay].ToVmap("Kay", "Name"), new smap("Name", m_Column[Kay]), "Kay", m_Check[Kay]))
            {
                Form.Value = sys.separ(m_Data[Kay], ',');
                // On OK the picked keys, joined with commas, become the stored value; on cancel
                // the value is left unchanged.
                if (Form.ShowWind()) SetValue(Row, Form.Value.ToStr(","));
            }
        }
    }
}
