namespace ModuHandleBase
{
    // 审核状态
    public enum AuditState
    {
        UnAudit = 0,
        Audited = 1,
    }
}
