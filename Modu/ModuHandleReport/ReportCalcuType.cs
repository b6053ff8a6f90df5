/*
 * Chooses which custom calculation a report applies: by price or by unit.
 */
namespace ModuHandleReport
{
    // 自定义计算：指定价格、包装单位
    public enum ReportCalcuType
    {
        Price,
        Unit
    }
}
