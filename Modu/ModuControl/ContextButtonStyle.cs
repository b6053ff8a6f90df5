/*
 * Carries the icon of one context menu button.
 */
namespace ModuControl
{
    // 右键菜单按钮样式
    public class ContextButtonStyle
    {
        public ContextButtonIcon Icon { get; set; }
    }
}
