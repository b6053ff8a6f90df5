/*
 * None, Section and SumSection take 0, 1 and 2; DesignQueryMeta.SectionType stores one.
 */
namespace ModuHandleBI
{
    // 分段查询：按日期区间分段执行，SumSection 再按汇总主键合计
    public enum DesignSectionType
    {
        None,
        Section,
        SumSection
    }
}
