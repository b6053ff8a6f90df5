using System.Windows.Forms;
using ModuClientView.Control;

namespace ModuViewBind
{
    // 按行排版：每行一组字段、分组或页签
    public abstract class LayoutLineBind : LayoutBind
    {
        protected abstract LayoutPanelBase CreateLayoutPanel();
        protected abstract LayoutFrameBase CreateLayoutFrame();

        protected virtual ViewStyle GetFieldStyle(FieldBind item)
        {
            return new ViewStyle();
        }

        protected override Control CreateView(ViewBind View)
        {
            LayoutPanelBase Panel = CreateLayoutPanel();
            foreach (ViewBind.LineMeta Line in View.LineList.each())
            {
                if (Line.Tabbed != null)
                {
                    LayoutFrameBase Frame = CreateLayoutFrame();
                    foreach (ViewBind Item in Line.Tabbed) Frame.AddPage(Item.Title, CreateView(Item));
                    Panel.AddLine(Line.Style, Frame.GetControl());
                }
                else if (Line.Group != null)
                {
                    Control[] Items = new Control[Line.Group.Length];
                    for (int i = 0; i < Items.Length; i++) Items[i] = CreateView(Line.Group[i]);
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
                        if (Style == null) Style = GetFieldStyle(Field);
                        Items[i] = Panel.CreateCell(Field.Name, CreateControl(Field));
                    }
                    Panel.AddLine(Style ?? new ViewStyle(), Items);
                }
            }
            return Panel.GetControl();
        }
    }
}
