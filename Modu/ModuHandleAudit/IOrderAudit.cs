/*
 * Contract for auditing one order by SID; on false, Err carries the message.
 */
namespace ModuHandleAudit
{
    // 单据审核：OrderListView 的"审核"
    public interface IOrderAudit
    {
        bool AuditOrder(string SID, out string Err);
    }
}
