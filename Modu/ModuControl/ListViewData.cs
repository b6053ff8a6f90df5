/*
 * Wraps a DataGridView in a panel with a footer label. Each data row keeps its field map in Tag,
 * while the cells show formatted text from GetText. InstColumn adds text columns ahead of the
 * button columns, and the check and button columns have names starting with #. A trailing row with
 * a null Tag can act as the input row. User edits and popup picks all go through SetCellData,
 * which turns the input row into a data row, stores the value, redraws, updates the footer and
 * raises the change callback. Filters hide rows without removing them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ModuBase;

namespace ModuControl
{
    // 表格数据：DataGridView 每行一个 smap（行的 Tag）；Edit/Source/Footer/Format/Column/Filter 是同一对象的分组入口
    public class ListViewData
    {
        private Panel m_Panel = new Panel();
        private DataGridView m_Grid = new DataGridView();
        private Label m_Footer = new Label() { Dock = DockStyle.Bottom, Height = 24, Visible = false, TextAlign = ContentAlignment.MiddleLeft };

        private smap m_Column = new smap();                                  //列：键→标题
        /// <summary>
        /// Per column, maps a raw value to display text; GetText checks this before m_Format.
        /// </summary>
        private map<string, smap> m_Display = new map<string, smap>();       //列显示
        private map<string, ColumnDataType> m_Format = new map<string, ColumnDataType>();
        private smap m_Rule = new smap();                                    //列→规则列
        /// <summary>
        /// Per column, a function that shows a picker and returns the fields to write, or null when
        /// the picker is cancelled.
        /// </summary>
        private map<string, Func<string, smap, smap>> m_Popup = new map<string, Func<string, smap, smap>>();
        /// <summary>
        /// Maps a #-prefixed button column name to its click handler; the number of entries also
        /// tells InstColumn where the text columns end.
        /// </summary>
        private map<string, Action<string, smap, int>> m_Button = new map<string, Action<string, smap, int>>();
        /// <summary>
        /// Maps a column to its allowed values; a data row shows only when each filtered column's
        /// value is in its list.
        /// </summary>
        private Dictionary<string, vstring> m_Filter = new Dictionary<string, vstring>();
        private vstring m_FooterSum = new vstring();
        private map<string, IFooterSum> m_CustomSum = new map<string, IFooterSum>();
        private vstring m_NewColumn = null;                                  //新行的列，null 为无新行
        /// <summary>
        /// Looks up a whole row from the column and typed value when the input row first gets a
        /// value.
        /// </summary>
        private Func<string, string, smap> m_NewRowCall = null;
        /// <summary>
        /// When true, the input row becomes a data row only if m_NewRowCall finds a match.
        /// </summary>
        private bool m_NewRowMust = false;
        /// <summary>
        /// Column that SetData sorts rows by; empty keeps the input order.
        /// </summary>
        private string m_Group = "";
        /// <summary>
        /// Stops OnRowSelect from firing while SetData rebuilds the rows.
        /// </summary>
        private bool m_Busy = false;
        /// <summary>
        /// Last row index reported by OnRowSelect, so the same row is not reported twice.
        /// </summary>
        private int m_RowIndex = -1;

        private Action<string, smap, int, ListViewData> m_Changed;
        private Action<smap> m_RowSelect;
        private Action<smap> m_RowDoubleClick;
        private Action<smap> m_RowClick;

        /// <summary>
        /// Each of these returns this, so a call such as list.Edit.SetEdit(...) reaches the same
        /// object.
        /// </summary>
        public ListViewData Edit { get { return this; } }
        public ListViewData Source { get { return this; } }
        public ListViewData Footer { get { return this; } }
        public ListViewData Format { get { return this; } }
        public ListViewData Column { get { return this; } }
        public ListViewData Filter { get { return this; } }
        public ListViewData Option { get { return this; } }

        public ListViewData()
        {
            m_Grid.Dock = DockStyle.Fill;
            // Rows are only added or removed through this class, so the grid's own add-row and
            // delete-key behaviour is turned off.
            m_Grid.AllowUserToAddRows = m_Grid.AllowUserToDeleteRows = m_Grid.RowHeadersVisible = false;
            m_Grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            m_Grid.MultiSelect = false;
            m_Grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            // Editing does not start on a single click; OnCellClick starts it for editable
            // columns.
            m_Grid.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            m_Grid.CellClick += OnCellClick;
            m_Grid.CellBeginEdit += OnBeginEdit;
            m_Grid.CellEndEdit += OnEndEdit;
            m_Grid.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0 && m_RowDoubleClick != null && m_Grid.Rows[e.RowIndex].Tag != null) m_RowDoubleClick(GetRowData(e.RowIndex)); };
            m_Grid.CurrentCellChanged += (s, e) => OnRowSelect();
            // Swallows grid exceptions raised for cell values it cannot handle.
            m_Grid.DataError += (s, e) => e.ThrowException = false;
            m_Panel.Controls.Add(m_Grid);
            // The footer is added last, so it docks to the bottom first and the grid fills the
            // space that is left.
            m_Panel.Controls.Add(m_Footer);
        }

        public Control GetControl()
        {
            return m_Panel;
        }

        #region 列与数据
        public void InstColumn(smap Column)
        {
            foreach (var Item in Column.each())
            {
                // Keys already known are skipped, so calling this again only adds new columns.
                if (m_Column.find(Item.Key)) continue;
                m_Column.Add(Item.Key, Item.Value);
                // Inserts before the button columns so buttons stay on the right; for example,
                // with five columns of which two are buttons, the new column goes to index 3.
                m_Grid.Columns.Insert(m_Grid.Columns.Count - m_Button.size(), new DataGridViewTextBoxColumn() { Name = Item.Key, HeaderText = Item.Value, ReadOnly = true, SortMode = DataGridViewColumnSortMode.NotSortable });
            }
        }

        public void SetData(vmap Data)
        {
            m_Busy = true;
            m_Grid.Rows.Clear();
            // With a group column set, rows are sorted by that column's text; OrderBy is stable,
            // so rows with the same value keep their input order.
            IEnumerable<smap> List = m_Group == "" ? Data : Data.OrderBy(s => s[m_Group]);
            m_Grid.Rows.AddRange(List.Select(s => CreateRow(new smap() { s })).ToArray());
            // Puts the input row back after the data when SetNewItemRow has been used.
            if (m_NewColumn != null) m_Grid.Rows.Add(CreateRow(null));
            ApplyFilter();
            m_Busy = false;
            // Resetting this makes OnRowSelect report the current row even if its index is
            // unchanged.
            m_RowIndex = -1;
            OnRowSelect();
            UpFooter();
        }

        public vmap GetData()
        {
            vmap Result = new vmap();
            // Skips the input row, whose Tag is null.
            foreach (DataGridViewRow Row in m_Grid.Rows) if (Row.Tag != null) Result.Add(new smap() { (smap)Row.Tag });
            return Result;
        }

        public smap GetSelected()
        {
            DataGridViewRow Row = m_Grid.CurrentRow;
            // Returns null when nothing is current or when the current row is the input row.
            return Row == null || Row.Tag == null ? null : GetRowData(Row.Index);
        }

        public string GetSelected(string Kay)
        {
            smap Info = GetSelected();
            return Info == null ? "" : Info[Kay];
        }

        // 勾选的行
        public vmap GetMultiSelect()
        {
            vmap Result = new vmap();
            foreach (DataGridViewRow Row in m_Grid.Rows)
            {
                // EditedFormattedValue also sees a tick that is not committed yet; this needs the
                // #Check column from SetShowCheck.
                if (Row.Tag != null && true.Equals(Row.Cells["#Check"].EditedFormattedValue)) Result.Add(new smap() { (smap)Row.Tag });
            }
            return Result;
        }

        public vstring GetMultiSelect(string Kay)
        {
            return GetMultiSelect().Tovstring(Kay);
        }

        public smap GetRowData(int Row)
        {
            // A row without data, such as the input row, gives an empty map, not null.
            return new smap() { GetInfo(Row) };
        }

        public string GetRowData(int Row, string Kay)
        {
            return GetInfo(Row)[Kay];
        }

        public void SetRowData(int Row, smap Data)
        {
            DataGridViewRow Item = m_Grid.Rows[Row];
            // Ignores the input row; only data rows are updated here.
            if (Item.Tag == null) return;
            ((smap)Item.Tag).Add(Data);
            ShowRow(Item);
            UpFooter();
        }

        public void SetRowData(int Row, string Kay, string Value)
        {
            SetRowData(Row, new smap(Kay, Value));
        }

        public void SetRowFocused(int Row)
        {
            // Focuses the first visible cell of the row, which also fires OnRowSelect through
            // CurrentCellChanged.
            foreach (DataGridViewCell Cell in m_Grid.Rows[Row].Cells) if (Cell.Visible) { m_Grid.CurrentCell = Cell; break; }
        }

        public void SetShowCheck()
        {
            // The fixed width keeps the check column out of Fill auto-sizing.
            m_Grid.Columns.Insert(0, new DataGridViewCheckBoxColumn() { Name = "#Check", HeaderText = "", Width = 30, AutoSizeMode = DataGridViewAutoSizeColumnMode.None });
        }

        public void SetHideCheck()
        {
            if (IsCheckBoxRow()) m_Grid.Columns.Remove("#Check");
        }

        public bool IsCheckBoxRow()
        {
            return m_Grid.Columns.Contains("#Check");
        }

        // 勾选改变时回调：行号、全部勾选的行
        public void SetCallRowCheck(Action<int, vmap> Call)
        {
            // Commits a tick as soon as it changes, so CellValueChanged fires at once rather than
            // when the cell loses focus.
            m_Grid.CurrentCellDirtyStateChanged += (s, e) => { if (m_Grid.IsCurrentCellDirty) m_Grid.CommitEdit(DataGridViewDataErrorContexts.Commit); };
            m_Grid.CellValueChanged += (s, e) => { if (e.RowIndex >= 0 && m_Grid.Columns[e.ColumnIndex].Name == "#Check") Call(e.RowIndex, GetMultiSelect()); };
        }

        public void SetCallRowSelect(Action<smap> Call)
        {
            m_RowSelect = Call;
        }

        public void SetCallRowClick(Action<smap> Call)
        {
            m_RowClick = Call;
        }

        public void SetCallRowDoubleClick(Action<smap> Call)
        {
            m_RowDoubleClick = Call;
        }
        #endregion

        #region Edit
        public void SetEdit(string Kays)
        {
            // Unknown column names are ignored; the others become editable cells.
            foreach (string Kay in sys.separ(Kays, ',')) if (m_Grid.Columns.Contains(Kay)) m_Grid.Columns[Kay].ReadOnly = false;
        }

        public void SetComboBox(string Kay, smap Items)
        {
            m_Display.Add(Kay, Items);
            // The picker lists Items as Kay/Name rows, is titled with the column header and starts
            // on the row's current value; the same map also translates values for display.
            m_Popup.Add(Kay, (k, r) => Select(k, Items.ToVmap("Kay", "Name"), new smap("Name", m_Column[k]), "Kay", r[k]));
        }

        public void SetComboBox(string Kay, ICellPopup Popup)
        {
            m_Popup.Add(Kay, (k, r) => Popup.ShowPopup(m_Grid, k, r));
        }

        public void SetPopupContainer(string Kay, ICellPopup Popup)
        {
            SetComboBox(Kay, Popup);
        }

        // 下拉查找：Field 为 Data 中的值列，空为 Kay
        public void SetSearchLookUpEdit(string Kay, smap Column, vmap Data, string Field = "")
        {
            // Field names the value column in Data, and an empty Field means the column's own key;
            // for example, column ProdNo picks from Data's ProdNo.
            m_Popup.Add(Kay, (k, r) => Select(k, Data, Column, Field == "" ? k : Field, r[k]));
        }

        // 下拉查找：按行取数据
        public void SetSearchLookUpEdit(string Kay, smap Column, Func<string, smap, vmap> Call)
        {
            // The picker's rows are built on each click from the column key and the clicked row.
            m_Popup.Add(Kay, (k, r) => Select(k, Call(k, r), Column, k, r[k]));
        }

        // 按钮列，回调的 Kay 为按钮名（Edit/Del/More/Common）
        public void AddButton(ColumnButtonType Type, Action<string, smap, int> Call)
        {
            // Each kind gets its own #-prefixed column; any kind other than Edit, Del or More
            // becomes Common.
            if (Type == ColumnButtonType.Edit) AddButton("Edit", "编辑", Call);
            else if (Type == ColumnButtonType.Del) AddButton("Del", "删除", Call);
            else if (Type == ColumnButtonType.More) AddButton("More", "更多", Call);
            else AddButton("Common", "操作", Call);
        }

        // 单元格被用户改后回调
        public void SetCallChanged(Action<string, smap, int, ListViewData> Call)
        {
            m_Changed = Call;
        }

        public void PostEditor()
        {
            // Commits an open cell edit so that OnEndEdit stores its value before the data is
            // read.
            m_Grid.EndEdit();
        }
        #endregion

        #region Source
        public void SetColumnDisplay(string Kay, smap Display)
        {
            m_Display.Add(Kay, Display);
        }

        public void SetDellRowButton()
        {
            // Deletes its own row; this works only for data rows, because the click handler and
            // DelRowData both skip the input row.
            AddButton("Dell", "删除", (k, r, i) => DelRowData(i));
        }

        // 末尾留空行供输入，新行含 Columns 各列
        public void SetNewItemRow(vstring Columns = null)
        {
            // A null argument becomes an empty column list, which still turns the input row on.
            m_NewColumn = Columns ?? new vstring();
            // Adds an input row only if the last row is not one already, so repeated calls do not
            // stack empty rows.
            if (m_Grid.Rows.Count == 0 || m_Grid.Rows[m_Grid.Rows.Count - 1].Tag != null) m_Grid.Rows.Add(CreateRow(null));
        }

        // 新行由 Call(列, 值) 取得整行数据，Must 时取不到则不加
        public void SetNewItemRow(Func<string, string, smap> Call, bool Must)
        {
            m_NewRowCall = Call;
            m_NewRowMust = Must;
            // Calls with no columns, so a new row starts with only the values that m_NewRowCall
            // returns.
            SetNewItemRow();
        }

        public void AddRowData(smap Data)
        {
            // Inserts ahead of the input row when there is one; for example, three data rows plus
            // the input row give index 3.
            int Index = m_Grid.Rows.Count - (m_NewColumn == null ? 0 : 1);
            m_Grid.Rows.Insert(Index, CreateRow(new smap() { Data }));
            // Filter and footer are refreshed because the new row may be hidden or may change the
            // sums.
            ApplyFilter();
            UpFooter();
        }

        public void DelRowData(int Row)
        {
            if (m_Grid.Rows[Row].Tag == null) return;
            // RemoveAt moves later rows up by one index, so indexes held by callers shift.
            m_Grid.Rows.RemoveAt(Row);
            UpFooter();
        }

        public int FindRowData(string Kay, string Value)
        {
            // Returns the first exact text match, or -1 when there is none.
            foreach (DataGridViewRow Row in m_Grid.Rows) if (Row.Tag != null && ((smap)Row.Tag)[Kay] == Value) return Row.Index;
            return -1;
        }
        #endregion

        #region Footer / Format / Column / Filter
        // 合计列，Qty 为另一组合计列
        public void SetFooterSum(string Kays, string Qty = "")
        {
            m_FooterSum.AddRange(sys.separ(Kays, ','));
            // Both lists feed the same footer and are summed the same way.
            m_FooterSum.AddRange(sys.separ(Qty, ','));
            UpFooter();
        }

        public void SetCustomSum(string Kay, IFooterSum Sum)
        {
            m_CustomSum.Add(Kay, Sum);
            UpFooter();
        }

        public void SetFormat(string Kay, ColumnDataType Type)
        {
            m_Format.Add(Kay, Type);
        }

        // RuleKay 列非零时 Kay 列标红
        public void SetRule(string RuleKay, string Kay, ColumnRuleIconSet Rule)
        {
            // Stored as displayed column mapped to rule column, which ShowRow reads for each cell.
            m_Rule.Add(Kay, RuleKay);
        }

        public void SetVisible(string Kay, bool Visible)
        {
            if (m_Grid.Columns.Contains(Kay)) m_Grid.Columns[Kay].Visible = Visible;
        }

        public void SetWidthMin(string Kay, int Width)
        {
            if (m_Grid.Columns.Contains(Kay)) m_Grid.Columns[Kay].MinimumWidth = Width;
        }

        // 按列分组：行按该列排序，该列放最前
        public void SetGroup(string Kay)
        {
            m_Group = Kay;
            // Moves the column only if it already exists, so call this after InstColumn.
            if (m_Grid.Columns.Contains(Kay)) m_Grid.Columns[Kay].DisplayIndex = 0;
        }

        public void SetFilter(ColumnFilterItem Item)
        {
            // Replaces any earlier filter on the same column.
            m_Filter[Item.Kay] = Item.Value;
            ApplyFilter();
        }

        public void DellFilter(string Kay)
        {
            m_Filter.Remove(Kay);
            ApplyFilter();
        }
        #endregion

        #region 内部
        private smap GetInfo(int Row)
        {
            return m_Grid.Rows[Row].Tag as smap ?? new smap();
        }

        private DataGridViewRow CreateRow(smap Info)
        {
            DataGridViewRow Row = new DataGridViewRow();
            // CreateCells gives the row one cell for each current grid column, so the columns must
            // exist before rows are created.
            Row.CreateCells(m_Grid);
            Row.Tag = Info;
            ShowRow(Row);
            return Row;
        }

        private void ShowRow(DataGridViewRow Row)
        {
            smap Info = Row.Tag as smap ?? new smap();
            foreach (var Item in m_Column.each())
            {
                // Finds the cell by column name, because the check and button columns shift
                // positions.
                DataGridViewCell Cell = Row.Cells[m_Grid.Columns[Item.Key].Index];
                Cell.Value = GetText(Item.Key, Info[Item.Key]);
                // For example, after SetRule("Diff", "Qty", ...) a row whose Diff is 2 shows Qty
                // in red, and a Diff of 0 resets the colour.
                if (m_Rule.find(Item.Key)) Cell.Style.ForeColor = Info[m_Rule[Item.Key]].ToDouble() != 0 ? Color.Red : Color.Empty;
            }
        }

        private string GetText(string Kay, string Value)
        {
            // Display maps take priority over formats; a value missing from the map is shown as it
            // is.
            if (m_Display.find(Kay)) return m_Display[Kay].Get(Value, Value);
            if (!m_Format.find(Kay) || Value == "") return Value;
            switch (m_Format[Kay])
            {
                // Date keeps the first ten characters.
                case ColumnDataType.Date: return sys.SubString(Value, 0, 10);
                case ColumnDataType.DateTime: return Value;
                // Drops the first two characters.
                case ColumnDataType.S_DateTime_yyMdHms: return sys.SubString(Value, 2);
                // Money and RmbPrice show two decimals: 3.5 gives 3.50 or ¥3.50.
                case ColumnDataType.Money: return Value.ToDouble().ToString("0.00");
                case ColumnDataType.RmbPrice: return "¥" + Value.ToDouble().ToString("0.00");
                // Other formats show at most two decimals without trailing zeros: 3.456 gives
                // 3.46, and 2.0 gives 2.
                default: return Value.ToDouble().ToString("0.##");
            }
        }

        private void AddButton(string Kay, string Text, Action<string, smap, int> Call)
        {
            // The # prefix keeps button names apart from data keys; OnCellClick removes it before
            // the callback.
            m_Button.Add("#" + Kay, Call);
            m_Grid.Columns.Add(new DataGridViewButtonColumn() { Name = "#" + Kay, HeaderText = "", Text = Text, UseColumnTextForButtonValue = true, Width = 50, AutoSizeMode = DataGridViewAutoSizeColumnMode.None });
        }

        private smap Select(string Kay, vmap Data, smap Column, string KayField, string Value)
        {
            using (PopupSelect Form = new PopupSelect(m_Column[Kay], Data, Column, KayField, false))
            {
                Form.Value = new vstring(Value);
                // Returns the picked value under the column key, or null when the picker is
                // cancelled, which leaves the cell unchanged.
                return Form.ShowWind() ? new smap(Kay, Form.Value.GetTop()) : null;
            }
        }

        private void OnCellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            string Kay = m_Grid.Columns[e.ColumnIndex].Name;
            // Buttons are checked first, then popups, then editable cells; the row-click callback
            // fires only for read-only data cells that have neither a button nor a popup.
            if (m_Button.find(Kay))
            {
                if (m_Grid.Rows[e.RowIndex].Tag != null) m_Button[Kay](Kay.Substring(1), GetRowData(e.RowIndex), e.RowIndex);
            }
            else if (m_Popup.find(Kay))
            {
                // Popups also run on the input row, so a pick there can create a new data row.
                smap Data = m_Popup[Kay](Kay, GetRowData(e.RowIndex));
                if (Data != null) SetCellData(e.RowIndex, Kay, Data);
            }
            else if (!m_Grid.Columns[e.ColumnIndex].ReadOnly) m_Grid.BeginEdit(true);
            else if (m_RowClick != null && m_Grid.Rows[e.RowIndex].Tag != null) m_RowClick(GetRowData(e.RowIndex));
        }

        // 编辑时显示原值
        private void OnBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            string Kay = m_Grid.Columns[e.ColumnIndex].Name;
            // Puts the raw stored value in place of the formatted text, so editing starts from 3.5
            // rather than ¥3.50.
            if (m_Column.find(Kay)) m_Grid[e.ColumnIndex, e.RowIndex].Value = GetInfo(e.RowIndex)[Kay];
        }

        private void OnEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            string Kay = m_Grid.Columns[e.ColumnIndex].Name;
            if (!m_Column.find(Kay)) return;
            string Value = Convert.ToString(m_Grid[e.ColumnIndex, e.RowIndex].Value);
            // An unchanged value only redraws the row to bring back the formatted text; a changed
            // value goes through SetCellData.
            if (Value != GetInfo(e.RowIndex)[Kay]) SetCellData(e.RowIndex, Kay, new smap(Kay, Value));
            else ShowRow(m_Grid.Rows[e.RowIndex]);
        }

        // 用户改值：空行先成新行，再写入、刷新并回调
        private void SetCellData(int Index, string Kay, smap Data)
        {
            DataGridViewRow Row = m_Grid.Rows[Index];
            if (Row.Tag == null)
            {
                smap Info = new smap();
                // The new row gets an empty entry for each configured input column.
                foreach (string Item in m_NewColumn) Info.Add(Item, "");
                smap Find = m_NewRowCall == null ? null : m_NewRowCall(Kay, Data[Kay]);
                // With Must set and no match, the row stays the input row, and redrawing drops the
                // typed text.
                if (Find == null && m_NewRowMust) { ShowRow(Row); return; }
                if (Find != null) Info.Add(Find);
                Row.Tag = Info;
                // Appends a fresh input row so that one always stays at the end.
                m_Grid.Rows.Add(CreateRow(null));
            }
            ((smap)Row.Tag).Add(Data);
            ShowRow(Row);
            UpFooter();
            // The callback receives the changed column, the whole row after the change, its index
            // and this list.
            if (m_Changed != null) m_Changed(Kay, GetRowData(Index), Index, this);
        }

        private void ApplyFilter()
        {
            foreach (DataGridViewRow Row in m_Grid.Rows)
            {
                smap Info = Row.Tag as smap;
                // The input row is always shown; a data row must pass every filter, so for example
                // filter Type to [A,B] hides a row whose Type is C.
                bool Show = Info == null || m_Filter.All(s => s.Value.find(Info[s.Key]));
                // Clears the current cell first, so hiding the row does not leave a hidden row
                // current.
                if (!Show && Row == m_Grid.CurrentRow) m_Grid.CurrentCell = null;
                Row.Visible = Show;
            }
        }

        private void OnRowSelect()
        {
            int Index = m_Grid.CurrentRow == null ? -1 : m_Grid.CurrentRow.Index;
            // Skips while SetData runs, and when the current row has not changed since the last
            // report.
            if (m_Busy || Index == m_RowIndex) return;
            m_RowIndex = Index;
            if (Index >= 0 && m_RowSelect != null && m_Grid.Rows[Index].Tag != null) m_RowSelect(GetRowData(Index));
        }

        private void UpFooter()
        {
            // Does nothing until sums are configured, and the footer label stays hidden until
            // then.
            if (m_FooterSum.size() == 0 && m_CustomSum.size() == 0) return;
            vmap Data = GetData();
            vstring Text = new vstring();
            foreach (var Item in m_CustomSum.each()) Text.Add(Item.Value.GetSum(Data));
            // Each entry reads as header, colon, formatted total; for example, header Qty with a
            // total of 12.5 gives Qty: 12.5.
            foreach (string Kay in m_FooterSum) Text.Add(m_Column[Kay] + ": " + GetText(Kay, Data.GetSum(Kay).ToStr()));
            // Custom sums come first, and entries are joined with four spaces.
            m_Footer.Text = Text.ToStr("    ");
            m_Footer.Visible = true;
        }
        #endregion
    }
}
