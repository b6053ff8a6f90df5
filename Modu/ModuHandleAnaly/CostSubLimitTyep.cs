/*
 * The values are 0, 1 and 2 in declared order; CostOrder.VerifDetail tests Range and
 * DefinitionData.
 */
namespace ModuHandleAnaly
{
    // 费用项目限制：不限、金额范围、固定金额
    public enum CostSubLimitTyep
    {
        None,
        Range,
        DefinitionData
    }
}
