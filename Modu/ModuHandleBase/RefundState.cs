/*
 * 无须, Part and All are numbered 0, 1 and 2.
 */
namespace ModuHandleBase
{
    // 退款状态（RefundState 列）
    public enum RefundState
    {
        无须 = 0,
        Part = 1,
        All = 2,
    }
}
