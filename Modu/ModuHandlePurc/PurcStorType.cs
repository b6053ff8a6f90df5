/*
 * Document kinds kept in Purc_StorMaster.InType. PurcStorOrder filters its queries by one of them.
 */
namespace ModuHandlePurc
{
    // 出入库类别（Purc_StorMaster.InType）
    public enum PurcStorType
    {
        采购入库 = 0,
        采购退货 = 1,
        采购优惠 = 2,
    }
}
