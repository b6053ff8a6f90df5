/*
 * Loads one order for editing as a typed master and a typed detail list, both BaseMeta types.
 */
using ModuBase;

namespace ModuHandleOrder
{
    // 单据编辑：OrderView 读出要修改的单据
    public interface IOrderEdit<TMaster, TDetail> where TMaster : BaseMeta where TDetail : BaseMeta
    {
        TMaster GetOrderInfo(string SID);

        BaseMetaList<TDetail> GetOrderDetail(string SID);
    }
}
