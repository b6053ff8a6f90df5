/*
 * Shop is 0 and Prod is 1, by default enum numbering.
 */
namespace ModuHandleBI
{
    // 关联的系统数据
    public enum DesignSystemType
    {
        Shop,
        Prod
    }
}
