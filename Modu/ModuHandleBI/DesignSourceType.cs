/*
 * Report, Order, System and Custom take 0 to 3; DesignSourceMeta.Type holds one.
 */
namespace ModuHandleBI
{
    // 数据集来源
    public enum DesignSourceType
    {
        Report,
        Order,
        System,
        Custom
    }
}
