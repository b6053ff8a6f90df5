/*
 * Models an hour, minute and second picker as three grids of numbered cells plus the selected
 * time. NewEntity builds the grids first and then calls SetTime, which depends on the grids
 * existing because it marks the cell for each time part. Type chooses which part SetTimeValue
 * replaces. Both setters re-mark all three grids, so exactly one cell per grid stays checked for
 * in-range values.
 */
using ModuBase;
using System;

namespace NorleZo
{
    class TimeEntityMeta : BaseMeta
    {
        public enum EditType
        {
            Hour = 0,
            Minute,
            Second
        }

        public class RowMeta : BaseMeta
        {
            public BaseMetaList<ItemMeta> ItemList { get; set; }
        }

        public class ItemMeta : BaseMeta
        {
            public int Value { get; set; }

            public bool IsChecked { get; set; }
        }

        public DateTime Time { get; set; }

        public string Hour { 
            get
            {
                return Time.Hour.ToStr();
            }
        }

        public string Minute {
            get
            {
                return Time.Minute.ToStr();
            }
        }

        public string Second
        {
            get
            {
                return Time.Second.ToStr();
            }
        }

        public EditType Type { get; set; }

        public bool IsHour {
            get { return Type == EditType.Hour; }
        }

        public bool IsMinute
        {
            get { return Type == EditType.Minute; }
        }

        public bool IsSecond
        {
            get { return Type == EditType.Second; }
        }

        public BaseMetaList<RowMeta> HourList { get; set; }
        public BaseMetaList<RowMeta> MinuteList { get; set; }
        public BaseMetaList<RowMeta> SecondList { get; set; }

        /// <summary>
        /// Numbers cells row by row from 0 with a single counter across rows, so 4×6 gives 0 to 23
        /// and 6×10 gives 0 to 59, matching the hour and minute/second ranges.
        /// </summary>
        private static BaseMetaList<RowMeta> NewRow(int Row, int Column)
        {
            int Count = 0;
            var item = new BaseMetaList<RowMeta>();
            for(var n=0; n< Row; n++)
            {
                var items = new RowMeta();
                items.ItemList = new BaseMetaList<ItemMeta>();
                for(var i=0; i< Column; i++)
                {
                    items.ItemList.Add(new ItemMeta() { 
                        Value = Count++
                    });
                }
                item.Add(items);
            }

            return item;
        }


        /// <summary>
        /// Checks every cell whose Value equals Value and clears the rest; a value outside the grid
        /// leaves nothing checked.
        /// </summary>
        private static void SetChecked(BaseMetaList<RowMeta> RowList,int Value)
        {
            foreach (var item in RowList.each())
            {
                foreach (var v in item.ItemList.each())
                {
                    if (v.Value == Value)
                    {
                        v.IsChecked =true;
                    }
                    else
                    {
                        v.IsChecked = false;
                    }

                }
            }
        }

        public static TimeEntityMeta NewEntity(DateTime Time)
        {
            var Entity = new TimeEntityMeta();

            Entity.HourList = NewRow(4, 6);
            Entity.MinuteList = NewRow(6, 10);
            Entity.SecondList = NewRow(6, 10);

            Entity.SetTime(Time);
            return Entity;
        }

        public void SetTime(DateTime Time)
        {
            this.Time = Time;

            SetChecked(HourList, Time.Hour);
            SetChecked(MinuteList, Time.Minute);
            SetChecked(SecondList, Time.Second);
        }

        /// <summary>
        /// Rebuilds Time with one part swapped, which drops milliseconds and sets Kind to
        /// Unspecified. An out-of-range value, such as 60 minutes, makes the DateTime constructor
        /// throw ArgumentOutOfRangeException before any cell changes.
        /// </summary>
        public void SetTimeValue(int Value)
        {
            if (this.Type == EditType.Hour)
            {
                this.Time = new DateTime(this.Time.Year, this.Time.Month, this.Time.Day, Value, this.Time.Minute, this.Time.Second);
            }
            else if (this.Type == EditType.Minute)
            {
                this.Time = new DateTime(this.Time.Year, this.Time.Month, this.Time.Day, this.Time.Hour, Value, this.Time.Second);
            }
            else if (this.Type == EditType.Second)
            {
                this.Time = new DateTime(this.Time.Year, this.Time.Month, this.Time.Day, this.Time.Hour, this.Time.Minute, Value);
            }

            // All three grids are re-marked, even though only one part changed, to keep the flags
            // in step with Time.
            SetChecked(HourList, this.Time.Hour);
            SetChecked(MinuteList, this.Time.Minute);
            SetChecked(SecondList, this.Time.Second);
        }
    }
}
