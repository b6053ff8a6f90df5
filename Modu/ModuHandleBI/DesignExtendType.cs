/*
 * Values 0 to 4; DesignOpera.GetExtendTypeMap names each one.
 */
namespace ModuHandleBI
{
    // 数据扩展类型
    public enum DesignExtendType
    {
        Dict,
        Dynam,
        Custom,
        Price,
        Unit
    }
}
