/*
 * KpiQuery.NextTime steps by week or month; Day and EveryDay step daily.
 */
namespace ModuHandleAnaly
{
    // 考核周期：每日、每周、每月目标，或按日设定每月各号的目标
    public enum KpiFreqType
    {
        Day,
        Week,
        Moon,
        EveryDay
    }
}
