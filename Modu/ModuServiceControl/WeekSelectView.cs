/*
 * Fills a check-list picker with seven rows, whose Week values run from "1" to "7".
 */
using ModuBase;

namespace ModuServiceControl
{
    // 星期选择：1..7 为周一到周日
    public class WeekSelectView : CheckSelectView
    {
        public WeekSelectView() : base("选择星期", new smap("Week", "周", "Name", "星期"))
        {
        }

        protected override vmap LoadData()
        {
            vmap Data = new vmap();
            // Index i-1 picks the day character: i=7 gives index 6, so the name is 星期日.
            for (int i = 1; i < 8; i++) Data.Add(new smap("Week", i.ToStr(), "Name", "星期" + "一二三四五六日"[i - 1]));
            return Data;
        }
    }
}
