using ModuClientView.Control;

namespace TorteRia.Layout
{
    // 触屏表格布局容器
    public class LayoutPanelTable : LayoutPanelBase
    {
    }
}
