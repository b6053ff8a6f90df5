/*
 * Three display modes for manual notices: full screen, slide-out and notification bar.
 */
namespace ModuHandleNote
{
    // 人工通知的显示方式：全屏、滑出、通知栏
    public enum NoteShowType
    {
        Full,
        Slide,
        Bar,
    }
}
