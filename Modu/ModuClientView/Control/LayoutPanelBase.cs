/*
 * Builds a form as a single-column table of lines. Each AddLine adds to the outer table a nested
 * one-row table, with one column per control and widths taken from the style, and gives the line a
 * row sized by the style. CreateCell puts a title label to the left of a control.
 */
using System.Windows.Forms;
using ModuBase;
using ModuViewBind;

namespace ModuClientView.Control
{
    // 布局容器：表格行，列宽按样式分配
    public class LayoutPanelBase
    {
        private TableLayoutPanel m_Panel = new TableLayoutPanel() { ColumnCount = 1, RowCount = 1, Dock = DockStyle.Fill };   //末行留空：没有占满高度的行时剩余高度归它

        public System.Windows.Forms.Control GetControl()
        {
            return m_Panel;
        }

        // 带标题的单元格
        public virtual System.Windows.Forms.Control CreateCell(string Name, System.Windows.Forms.Control Item)
        {
            // With no name, the control is returned without a wrapper.
            if (sys.IsNullOrEmpty(Name)) return Item;
            Panel Cell = new Panel();
            Label Title = new Label() { Text = Name, Dock = DockStyle.Left, Width = 90, TextAlign = System.Drawing.ContentAlignment.MiddleRight };
            Item.Dock = DockStyle.Fill;
            Cell.Controls.Add(Item);
            // The label is added after the item, so WinForms docks it first, and the Fill item
            // takes the space that remains.
            Cell.Controls.Add(Title);
            Cell.Resize += (s, e) => Title.Width = System.Math.Min(90, Cell.Width / 2);   //窄格（一行多个字段）标题至多占一半
            return Cell;
        }

        public void AddLine(ViewStyle Style, params System.Windows.Forms.Control[] Items)
        {
            TableLayoutPanel Line = new TableLayoutPanel() { RowCount = 1, ColumnCount = Items.Length, Dock = DockStyle.Fill, Margin = new Padding(0) };
            if (!Style.FillHeight) Line.RowStyles.Add(new RowStyle(SizeType.Percent, 100));   //定高行的格不超出行高，标题居中可见
            vstring Widths = sys.separ(Style.Widths, ',');
            for (int i = 0; i < Items.Length; i++)
            {
                // E.g. Widths "30%,120" gives 30 percent and then 120 pixels. Missing entries get
                // an equal share by integer division, e.g. "33%" each for 3 items.
                string Width = i < Widths.size() ? Widths[i] : (100 / Items.Length) + "%";
                Line.ColumnStyles.Add(Width.EndsWith("%") ? new ColumnStyle(SizeType.Percent, Width.TrimEnd('%').ToInt()) : new ColumnStyle(SizeType.Absolute, Width.ToInt()));
                // A null item leaves its column as an empty gap.
                if (Items[i] == null) continue;
                Items[i].Dock = DockStyle.Fill;
                // A side value below 0 falls back to Style.Margin; e.g. MarginTop -1 with Margin 4
                // gives 4.
                Items[i].Margin = new Padding(Side(Style.MarginLeft, Style.Margin), Side(Style.MarginTop, Style.Margin), Side(Style.MarginRight, Style.Margin), Side(Style.MarginBottom, Style.Margin));
                Line.Controls.Add(Items[i], i, 0);
            }
            // A Height of 0 or less falls back to 32.
            m_Panel.RowStyles.Add(Style.FillHeight ? new RowStyle(SizeType.Percent, 100) : new RowStyle(SizeType.Absolute, Style.Height > 0 ? Style.Height : 32));
            // The line goes into the current last row, and the count then grows by one. The first
            // call places it in row 0 and makes RowCount 2, so the empty row stays last.
            m_Panel.Controls.Add(Line, 0, m_Panel.RowCount++ - 1);
        }
    
        private static int Side(int Value, int Margin)
        {
            return Value < 0 ? Margin : Value;
        }
    }
}
