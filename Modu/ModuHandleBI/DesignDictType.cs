/*
 * The values index AnalyExtendDict's table and key arrays, so the order must stay Shop, Prod,
 * PayType.
 */
namespace ModuHandleBI
{
    // 基础数据（扩展的字典表）
    public enum DesignDictType
    {
        Shop,
        Prod,
        PayType
    }
}
