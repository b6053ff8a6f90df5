/*
 * Builds a WinForms layout from a ViewBind one line at a time, where each line becomes a tabbed
 * frame of nested views, a row of nested group views, or a row of field cells. CreateView calls
 * itself for tab pages and groups and registers each nested view through AddView. For a field line
 * with no style of its own, it derives one from the fields. Subclasses override the panel and
 * frame factories and GetFieldStyle to change the containers and which fields get a fixed height
 * or fill the remaining height.
 */
using System.Windows.Forms;
using ModuBase;
using ModuClientView.Control;

namespace ModuViewBind
{
    // 按行排版：每行一组字段、分组或页签
    public class LayoutLineBind : LayoutBind
    {
        /// <summary>
        /// Factory hooks: a subclass can return a derived panel or frame without changing
        /// CreateView.
        /// </summary>
        protected virtual LayoutPanelBase CreateLayoutPanel()
        {
            return new LayoutPanelBase();
        }

        protected virtual LayoutFrameBase CreateLayoutFrame()
        {
            return new LayoutFrameBase();
        }

        /// <summary>
        /// Default per-field style. GetLineStyle calls it for every field in a line, so an override
        /// decides which fields make their line fill height.
        /// </summary>
        protected virtual ViewStyle GetFieldStyle(FieldBind item)
        {
            return new ViewStyle();
        }

        // 行样式：首个字段的样式，有字段占满高度则整行占满；有字段设了宽度时按字段定列宽
        private ViewStyle GetLineStyle(FieldBind[] Fields, FieldBind First)
        {
            ViewStyle Style = GetFieldStyle(First);
            vstring Widths = new vstring();
            // Every slot, null ones included, adds one width entry, so the widths stay aligned
            // with the cell positions passed to AddLine; a slot with no positive width counts as
            // "100%".
            foreach (FieldBind Field in Fields)
            {
                if (Field != null && Field != First && GetFieldStyle(Field).FillHeight) Style.FillHeight = true;
                Widths.Add(Field != null && Field.Style != null && Field.Style.Width > 0 ? Field.Style.Width.ToStr() : "100%");
            }
            // Column widths are set only when fixed and stretching columns are mixed. For example,
            // widths 140 and unset give "140,100%", while all-unset or all-fixed lines leave
            // Widths empty.
            if (Widths.find("100%") && Widths.Where(s => s != "100%").size() > 0) Style.Widths = Widths.ToStr(",");
            return Style;
        }

        // 未设行高的行：列表、表格、Html 内容这类可伸展的字段占满高度
        private static bool IsGrow(Control Item)
        {
            // Besides the two DevExpress control types, the list and tree controls are recognised
            // by the data object held in their Tag.
            return Item is DevExpress.XtraEditors.HtmlContentControl || Item is DevExpress.XtraGrid.GridControl || Item.Tag is ModuControl.ListViewData || Item.Tag is ModuControl.VListViewData || Item.Tag is ModuControl.TreeViewData;
        }

        protected override Control CreateView(ViewBind View)
        {
            LayoutPanelBase Panel = CreateLayoutPanel();
            foreach (ViewBind.LineMeta Line in View.LineList.each())
            {
                if (Line.Tabbed != null)
                {
                    LayoutFrameBase Frame = CreateLayoutFrame();
                    // Each page is built recursively, added to the frame under its title, then
                    // registered with AddView.
                    foreach (ViewBind Item in Line.Tabbed)
                    {
                        Control Page = CreateView(Item);
                        Frame.AddPage(Item.Title, Page);
                        AddView(Item, Page);
                    }
                    Panel.AddLine(Line.Style, Frame.GetControl());
                }
                else if (Line.Group != null)
                {
                    Control[] Items = new Control[Line.Group.Length];
                    // Each group member is built recursively and registered before the whole row
                    // is added as one line.
                    for (int i = 0; i < Items.Length; i++) AddView(Line.Group[i], Items[i] = CreateView(Line.Group[i]));
                    Panel.AddLine(Line.Style, Items);
                }
                else
                {
                    ViewStyle Style = Line.Style;
                    Control[] Items = new Control[Line.Fields.Length];
                    for (int i = 0; i < Items.Length; i++)
                    {
                        FieldBind Field = Line.Fields[i];
                        if (Field == null) continue;
                        // The style is derived once, from the first non-null field, and the same
                        // object is reused for the rest of the line.
                        if (Style == null) Style = GetLineStyle(Line.Fields, Field);
                        Control Item = CreateControl(Field);
                        // Only lines without a fixed height are made to fill height. When
                        // Line.Style was given, this sets FillHeight on that same object.
                        if (Style.Height == 0 && IsGrow(Item)) Style.FillHeight = true;
                        Items[i] = Panel.CreateCell(Field.Name, Item);
                    }
                    // If every field slot is null, Style is still null here, so a default style is
                    // used.
                    Panel.AddLine(Style ?? new ViewStyle(), Items);
                }
            }
            return Panel.GetControl();
        }
    }
}
