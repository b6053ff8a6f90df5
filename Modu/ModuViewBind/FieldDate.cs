/*
 * Date field on a DateTimePicker, stored as yyyy-MM-dd text. Loading parses the text with
 * sys._DateTime, and each picker change goes through OnChanged with the formatted date.
 */
using System;
using System.Windows.Forms;
using ModuBase;

namespace ModuViewBind
{
    // 日期字段，值 yyyy-MM-dd，空值取当天
    public class FieldDate : FieldBind
    {
        public FieldDate(string Name, string Kay)
        {
            this.Name = Name;
            this.Kay = Kay;
        }

        public override Control CreateField(LayoutBind Bind)
        {
            DateTimePicker Date = new DateTimePicker() { Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd" };
            Date.ValueChanged += (s, e) => OnChanged(Bind, GetValue(Date));
            return Date;
        }

        private string GetValue(DateTimePicker Date)
        {
            // Only the date part is kept, and the picker's time of day is dropped.
            return Date.Value.ToString("yyyy-MM-dd");
        }

        public override void SetControlData(LayoutBind Bind, Control control, smap data)
        {
            if (data.find(Kay)) ((DateTimePicker)control).Value = sys._DateTime(data[Kay]);
        }

        public override smap GetControlData(LayoutBind Bind, Control control)
        {
            return new smap(Kay, GetValue((DateTimePicker)control));
        }
    }
}
