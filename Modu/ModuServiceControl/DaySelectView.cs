/*
 * Day-of-month picker whose keys are 1 to 31.
 */
using ModuBase;

namespace ModuServiceControl
{
    // 日期选择：每月 1..31 号
    public class DaySelectView : CheckSelectView
    {
        public DaySelectView() : base("选择日期", new smap("Day", "日", "Name", "日期"))
        {
        }

        protected override vmap LoadData()
        {
            vmap Data = new vmap();
            // i < 32 gives 31 rows, whatever the month's length.
            for (int i = 1; i < 32; i++) Data.Add(new smap("Day", i.ToStr(), "Name", i + "号"));
            return Data;
        }
    }
}
