/*
 * Hour-of-day picker whose keys are 0 to 23.
 */
using ModuBase;

namespace ModuServiceControl
{
    // 时段选择：0..23 点
    public class HourSelectView : CheckSelectView
    {
        public HourSelectView() : base("选择时段", new smap("Hour", "时", "Name", "时段"))
        {
        }

        protected override vmap LoadData()
        {
            vmap Data = new vmap();
            // For example, hour 9 gets key 9 and name 09:00-10:00, and hour 23 ends at 24:00.
            for (int i = 0; i < 24; i++) Data.Add(new smap("Hour", i.ToStr(), "Name", i.ToString("00") + ":00-" + (i + 1).ToString("00") + ":00"));
            return Data;
        }
    }
}
