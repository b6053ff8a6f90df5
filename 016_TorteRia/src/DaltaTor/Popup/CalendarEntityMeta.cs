/*
 * Builds a six-week, Sunday-first month grid for a calendar popup, with at most one day checked.
 * NewEntity fills weeks of DayMeta cells holding a yyyy-MM-dd string and the shown month.
 * LastMonth and NextMonth each build a fresh grid for the neighbouring month. SetChecked moves the
 * check mark to a given date string.
 */
using ModuBase;
using System;

namespace TorteRia
{
    internal class CalendarEntityMeta : BaseMeta
    {
        public class DayMeta : BaseMeta
        {
            public String Date { get; set; }
            public Boolean IsChecked { get; set; }
            internal DateTime MonthDate;
            public int Day { get { return sys._DateTime(Date).Day; } }
            public Boolean IsToday { get { return sys.GetDayDiff(Date, sys.GetDay()) == 0; } }
            public Boolean IsMonth
            {
                get
                {
                    DateTime Date = sys._DateTime(this.Date);

                    // True when the cell falls outside the shown month and year.
                    return Date.Month != MonthDate.Month || Date.Year != MonthDate.Year;
                }
            }
        }

        public class WeekMeta : BaseMeta
        {
            public BaseMetaList<DayMeta> DayList { get; set; }
        }

        public String CurrentMonth { get { return Date.ToString("Y"); } }
        public DateTime Date { get; set; }

        public BaseMetaList<WeekMeta> WeekList { get; set; }

        public void SetChecked(String Date)
        {
            foreach (WeekMeta Week in WeekList.each())
            {
                foreach (DayMeta Day in Week.DayList.each())
                {
                    // This is an exact string match against the yyyy-MM-dd form, so a differently
                    // formatted argument unchecks every day.
                    if (Day.Date == Date)
                    {
                        Day.IsChecked = true;
                    }
                    else
                    {
                        Day.IsChecked = false;
                    }
                }
            }
        }

        public static CalendarEntityMeta NewEntity(DateTime Date)
        {
            CalendarEntityMeta Entity = new CalendarEntityMeta();
            Entity.Date = Date;

            Entity.WeekList = new BaseMetaList<WeekMeta>();

            // For example, if the 1st falls on a Friday (DayOfWeek 5), Begin steps back five days
            // to the Sunday before it.
            DateTime Tmp = Date.AddDays(-(Date.Day - 1));
            DateTime Begin = Tmp.AddDays(-(((int)Tmp.DayOfWeek)));

            // Up to six leading days plus 31 month days is at most 37, so 42 cells always cover
            // the month.
            for (int i = 0; i < 6; i++)
            {
                WeekMeta Week = new WeekMeta();
                Week.DayList = new BaseMetaList<DayMeta>();

                for (int j = 0; j < 7; j++)
                {
                    DayMeta Day = new DayMeta();
                    Day.Date = String.Format("{0:yyyy-MM-dd}", Begin);
                    Day.MonthDate = Date;

                    // Begin keeps Date's time of day, so only the cell for Date itself gives zero.
                    if ((Begin - Date).Days == 0)
                    {
                        Day.IsChecked = true;
                    }

                    Week.DayList.Add(Day);
                    Begin = Begin.AddDays(1);
                }

                Entity.WeekList.Add(Week);
            }

            return Entity;
        }

        public CalendarEntityMeta LastMonth()
        {
            // AddMonths clamps the day, so a 31st becomes the 30th of a 30-day month, and that day
            // is checked.
            return NewEntity(Date.AddMonths(-1));
        }

        public CalendarEntityMeta NextMonth()
        {
            return NewEntity(Date.AddMonths(1));
        }
    }
}
