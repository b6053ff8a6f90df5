/*
 * Identifies the module a custom field belongs to, using explicit numeric codes.
 */
namespace ModuHandleSyem
{
    // 自定义字段所属模块（Syem_CustomField.ModuType）
    public enum CustomModuType
    {
        PurcSupplier = 0,
        PurcVender = 1,
    }
}
