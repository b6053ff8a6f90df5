/*
 * Trade type taken by GiveOrder.VerifOrder; GIVE is its only member.
 */
namespace ModuHandleGive
{
    // 赠送单的交易类型
    public enum ExchTypeEnum
    {
        GIVE
    }
}
