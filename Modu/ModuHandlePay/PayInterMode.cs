/*
 * Whether a payment type is entered at the till or only reached through an interface.
 */
namespace ModuHandlePay
{
    // 付款方式的接入：Dict_PayType.InterMode
    public enum PayInterMode
    {
        None,       // 收银台录入
        InterCall   // 只由接口调用（不在收银台列出）
    }
}
