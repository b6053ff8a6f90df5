/*
 * Whether a notice is System or Manual.
 */
namespace ModuNotice
{
    // 通知类型
    public enum NoticeType
    {
        System,
        Manual,
    }
}
