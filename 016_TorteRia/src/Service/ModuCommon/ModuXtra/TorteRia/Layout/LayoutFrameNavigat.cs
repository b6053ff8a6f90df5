using ModuClientView.Control;

namespace TorteRia.Layout
{
    // 触屏页签边框
    public class LayoutFrameNavigat : LayoutFrameBase
    {
    }
}
