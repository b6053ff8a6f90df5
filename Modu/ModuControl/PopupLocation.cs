/*
 * Lists the places a popup can be put; only BottomCenter is defined.
 */
namespace ModuControl
{
    // 弹出框在当前窗体中的位置
    public enum PopupLocation
    {
        BottomCenter
    }
}
