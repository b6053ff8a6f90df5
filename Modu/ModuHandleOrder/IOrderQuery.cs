/*
 * List and detail reads for an order list view, linked through each row's SID.
 */
using ModuBase;

namespace ModuHandleOrder
{
    // 单据查询：OrderListView 的单据列表（行须含 SID）与所选单据的明细
    public interface IOrderQuery
    {
        vmap QueryList(DBWhere Where);

        vmap QueryDetail(string SID);
    }
}
