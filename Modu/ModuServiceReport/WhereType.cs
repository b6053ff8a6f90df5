/*
 * Declares one report condition kind, AuditType.
 */
namespace ModuServiceReport
{
    // 报表的常用条件
    public enum WhereType
    {
        AuditType
    }
}
