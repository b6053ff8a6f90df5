/*
 * Model for a time picker. Grids of numbered cells cover hours, minutes and seconds, alongside the
 * current Time and the unit being edited (Type). NewEntity builds the three grids and then calls
 * SetTime to tick the cells matching Time. SetTimeValue replaces only the unit that Type names and
 * ticks the cells again. The Is* and string properties are derived on read from Type and Time.
 */
using ModuBase;
using System;

namespace TorteRia
{
    internal class TimeEntityMeta : BaseMeta
    {
        public class ItemMeta : BaseMeta
        {
            public int Value { get; set; }
            public Boolean IsChecked { get; set; }
        }

        public class RowMeta : BaseMeta
        {
            public BaseMetaList<ItemMeta> ItemList { get; set; }
        }

        public enum EditType { Hour, Minute, Second }

        /// <summary>
        /// These flags follow Type on each read. Type defaults to Hour, the enum's first member,
        /// until a caller sets it.
        /// </summary>
        public Boolean IsHour { get { return Type == EditType.Hour; } }
        public Boolean IsMinute { get { return Type == EditType.Minute; } }
        public Boolean IsSecond { get { return Type == EditType.Second; } }
        public DateTime Time { get; set; }
        public String Hour { get { return Time.Hour.ToStr(); } }
        public String Minute { get { return Time.Minute.ToStr(); } }
        public String Second { get { return Time.Second.ToStr(); } }
        public EditType Type { get; set; }

        public BaseMetaList<RowMeta> HourList { get; set; }
        public BaseMetaList<RowMeta> MinuteList { get; set; }
        public BaseMetaList<RowMeta> SecondList { get; set; }

        /// <summary>
        /// Values run on across rows rather than restarting. NewRow(4, 6) gives rows 0–5, 6–11,
        /// 12–17 and 18–23, which covers every hour. NewRow(6, 10) gives 0–59 for minutes or
        /// seconds.
        /// </summary>
        private static BaseMetaList<RowMeta> NewRow(int Row, int Column)
        {
            int Value = 0;
            BaseMetaList<RowMeta> Rows = new BaseMetaList<RowMeta>();

            for (int i = 0; i < Row; i++)
            {
                RowMeta Row1 = new RowMeta();
                Row1.ItemList = new BaseMetaList<ItemMeta>();

                for (int j = 0; j < Column; j++)
                {
                    Row1.ItemList.Add(new ItemMeta() { Value = Value++ });
                }

                Rows.Add(Row1);
            }

            return Rows;
        }

        /// <summary>
        /// Ticks every cell whose Value equals the given value and clears all others. Since the
        /// values in a grid are distinct, one cell ends up ticked.
        /// </summary>
        private static void SetChecked(BaseMetaList<RowMeta> RowList, int Value)
        {
            foreach (RowMeta Row in RowList.each())
            {
                foreach (ItemMeta Item in Row.ItemList.each())
                {
                    if (Item.Value == Value)
                    {
                        Item.IsChecked = true;
                    }
                    else
                    {
                        Item.IsChecked = false;
                    }
                }
            }
        }

        public static TimeEntityMeta NewEntity(DateTime Time)
        {
            TimeEntityMeta Entity = new TimeEntityMeta();
            Entity.HourList = NewRow(4, 6);
            Entity.MinuteList = NewRow(6, 10);
            Entity.SecondList = NewRow(6, 10);

            Entity.SetTime(Time);
            return Entity;
        }

        /// <summary>
        /// Stores Time and re-ticks all three grids. Only NewEntity calls it here, and its grids
        /// must already exist.
        /// </summary>
        public void SetTime(DateTime Time)
        {
            this.Time = Time;

            SetChecked(HourList, Time.Hour);
            SetChecked(MinuteList, Time.Minute);
            SetChecked(SecondList, Time.Second);
        }

        /// <summary>
        /// The date part and the other two units are kept. For example, 09:30:15 with Type Minute
        /// and Value 45 becomes 09:45:15. A Value outside the unit's range, such as 60 for minutes,
        /// makes the DateTime constructor throw ArgumentOutOfRangeException.
        /// </summary>
        public void SetTimeValue(int Value)
        {
            if (Type == EditType.Hour)
            {
                Time = new DateTime(Time.Year, Time.Month, Time.Day, Value, Time.Minute, Time.Second);
            }
            else if (Type == EditType.Minute)
            {
                Time = new DateTime(Time.Year, Time.Month, Time.Day, Time.Hour, Value, Time.Second);
            }
            else if (Type == EditType.Second)
            {
                Time = new DateTime(Time.Year, Time.Month, Time.Day, Time.Hour, Time.Minute, Value);
            }

            SetChecked(HourList, Time.Hour);
            SetChecked(MinuteList, Time.Minute);
            SetChecked(SecondList, Time.Second);
        }
    }
}
