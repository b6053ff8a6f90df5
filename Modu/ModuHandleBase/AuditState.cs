namespace ModuHandleBase
{
    // 审核状态：0 未审核
    public enum AuditState
    {
        Audited = 1,
    }
}
