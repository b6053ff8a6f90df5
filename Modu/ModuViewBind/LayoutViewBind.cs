/*
 * Gives list, vertical list, tree and explorer fields a line that fills the remaining height, and
 * memo fields an 80-high line. Other fields keep the base default style.
 */
using ModuClientView.Control;

namespace ModuViewBind
{
    // 经典窗体的排版：表格行、页签；表格、树、图片类字段占满高度
    public class LayoutViewBind : LayoutLineBind
    {
        protected override ViewStyle GetFieldStyle(FieldBind item)
        {
            if (item is FieldListView || item is FieldVListView || item is FieldTreeView || item is FieldExplorerView) return new ViewStyle() { FillHeight = true };
            if (item is FieldMemo) return new ViewStyle(80);
            return base.GetFieldStyle(item);
        }
    }
}
