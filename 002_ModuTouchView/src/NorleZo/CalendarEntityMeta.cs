/*
 * Models one month as a 6×7 grid of day cells for an HTML calendar view. NewEntity fills the grid
 * starting on the Sunday on or before the first of the month. LastMonth and NextMonth rebuild the
 * grid around a shifted date, and SetChecked moves the selection. Each day keeps the anchor date
 * in MonthDate so it can tell in-month cells from spill-over cells.
 */
using ModuBase;
using System;

namespace NorleZo
{
    class CalendarEntityMeta : BaseMeta
    {
        public class WeekMeta : BaseMeta
        {
            public BaseMetaList<DayMeta> DayList { get; set; }

        }

        public class DayMeta : BaseMeta
        {
            public string Date { get; set; }

            public bool IsChecked { get; set; }

            public DateTime MonthDate { get; set; }

            public int Day {
                get { return sys._DateTime(Date).Day; }
            }

            public bool IsToday {
                // True when sys.GetDayDiff between this cell's date string and sys.GetDay() is
                // zero.
                get { return sys.GetDayDiff(Date, sys.GetDay()) == 0 ? true : false; }
            }

            /// <summary>
            /// True when the cell lies outside the anchor month. Both month and year are compared,
            /// so the same month in another year counts as outside.
            /// </summary>
            public bool IsMonth {
                get { 
                    var name = sys._DateTime(Date);
                    return (name.Month != MonthDate.Month || name.Year != MonthDate.Year) ? true : false;
                }
            }
        }

        public string CurrentMonth {
            get
            {
                return this.Date.ToString("Y");
            }
        }

        public DateTime Date { get; set; }

        public BaseMetaList<WeekMeta> WeekList { get; set; }

        /// <summary>
        /// Clears every cell except those whose string equals Date exactly, so Date must use the
        /// same yyyy-MM-dd form; spill-over days can be selected too.
        /// </summary>
        public void SetChecked(string Date)
        {
            foreach(var item in WeekList.each())
            {
                foreach(var v in item.DayList.each())
                {
                    if (v.Date == Date)
                    {
                        v.IsChecked = true; 
                    }
                    else
                    {
                        v.IsChecked = false;
                    }
                }
            }
        }


        public static CalendarEntityMeta NewEntity(DateTime Date)
        {
            var Entity = new CalendarEntityMeta();
            Entity.Date = Date;
            Entity.WeekList = new BaseMetaList<WeekMeta>();
            var monthBegin = Date.AddDays(-(Date.Day - 1));
            // Steps back DayOfWeek days to reach Sunday; for example, a month starting on a
            // Wednesday (3) begins the grid three days early. Since at most six lead days plus 31
            // is 37, the 42 cells always cover the whole month.
            var beginDate = monthBegin.AddDays(-(int)monthBegin.DayOfWeek);
            for (int n = 0; n < 6; n++)
            {
                var item = new WeekMeta();
                item.DayList = new BaseMetaList<DayMeta>();
                for (int i = 0; i < 7; i++)
                {
                    var dayItem = new DayMeta();
                    dayItem.Date = string.Format("{0:yyyy-MM-dd}", beginDate);
                    dayItem.MonthDate = Date;

                    // beginDate keeps Date's time of day, so the difference is in whole days and
                    // is zero only on the anchor's own cell, which starts checked.
                    if ((beginDate - Date).Days == 0)
                    {
                        dayItem.IsChecked = true;
                    }

                    item.DayList.Add(dayItem);
                    beginDate = beginDate.AddDays(1);
                }
                Entity.WeekList.Add(item);
            }

            return Entity;
        }

        public CalendarEntityMeta LastMonth()
        {
            // AddMonths clamps to the target month's length, so the 31st becomes the last day of a
            // shorter month, and that day starts selected.
            return NewEntity(this.Date.AddMonths(-1));
        }

        public CalendarEntityMeta NextMonth()
        {
            return NewEntity(this.Date.AddMonths(1));
        }
    }
}
