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
            return new vstring("一", "二", "三", "四", "五", "六", "日").Tosmap(s => ("一二三四五六日".IndexOf(s) + 1).ToStr(), s => "星期" + s).ToVmap("Week", "Name");
        }
    }
}
