/*
 * Contract for shop order queries. List rows carry SID, which feeds the per-order calls for
 * detail, payments, gifts, master info and printing. One list overload takes a shop number and one
 * does not.
 */
using ModuBase;

namespace ModuHandleOrder
{
    // 门店单据查询：单据列表（行含 SID）、标记分类的单据、所选单据的明细、付款、赠品、主单与打印
    public interface BaseShopQueryInter
    {
        vmap QueryOrderList(string ShopNo, DBWhere Where);

        vmap QueryOrderList(DBWhere Where);

        vmap QueryBadgeList(string ShopNo, QueryBadgeType Type, DBWhere Where);

        vmap GetOrderDetail(string SID);

        vmap GetPayList(string SID);

        vmap GetGiveList(string SID);

        smap GetOrderInfo(string SID);

        bool OrderPrint(string ShopNo, string SID);
    }
}
