/*
 * Send targets; only SendCard and SendMobi make new virtual tickets usable at once.
 */
namespace ModuHandleTicket
{
    // 电子券发给谁
    public enum VirtSendType
    {
        SendCard,
        SendMobi,
        NoSend,
        InitSend,
        RecDevice
    }
}
