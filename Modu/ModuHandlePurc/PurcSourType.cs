/*
 * Kinds of purchase-plan source, kept in SourType on source records.
 */
namespace ModuHandlePurc
{
    // 计划来源：要货单、手动录入
    public enum PurcSourType
    {
        Need = 0,
        ManuaSour = 1,
    }
}
