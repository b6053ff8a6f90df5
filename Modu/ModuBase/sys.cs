using System;
using System.Data;
using System.Globalization;

namespace ModuBase
{
    // 公共函数
    public static class sys
    {
        public static bool IsNullOrEmpty(string Value)
        {
            return string.IsNullOrEmpty(Value);
        }

        public static vstring separ(string Text, char Separ)
        {
            return new vstring((Text ?? "").Split(new char[] { Separ }, StringSplitOptions.RemoveEmptyEntries));
        }

        // Mode：0 去掉空项
        public static vstring separ(string Text, char Separ, int Mode)
        {
            return separ(Text, Separ);
        }

        // 分隔为集合，键值相同
        public static smap sepam(string Text, char Separ = ',')
        {
            return separ(Text, Separ).Tosmap(s => s, s => s);
        }

        public static string SubString(string Text, int Start)
        {
            Text = Text ?? "";
            return Start >= Text.Length ? "" : Text.Substring(Start);
        }

        public static string SubString(string Text, int Start, int Length)
        {
            Text = SubString(Text, Start);
            return Length >= Text.Length ? Text : Text.Substring(0, Length);
        }

        public static bool IsNumberic(string Value)
        {
            double Result;
            return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out Result);
        }

        public static bool IsIn<T>(T Value, params T[] List)
        {
            return Array.IndexOf(List, Value) >= 0;
        }

        public static bool IsEqual(double Value1, double Value2)
        {
            return Math.Abs(Value1 - Value2) < 0.000001;
        }

        // 枚举的整数文本
        public static string _i(Enum Value)
        {
            return Convert.ToInt32(Value).ToString();
        }

        public static string GetPID()
        {
            return Guid.NewGuid().ToString("N");
        }

        public static string GetSID()
        {
            return GetSID("");
        }

        public static string GetSID(string Head)
        {
            return Head + DateTime.Now.ToString("yyMMddHHmmss") + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpper();
        }

        public static string GetDay()
        {
            return DateTime.Now.ToString("yyyy-MM-dd");
        }

        // 无法识别的日期取当前时间
        public static DateTime _DateTime(string Value)
        {
            DateTime Result;
            return DateTime.TryParse(Value, out Result) ? Result : DateTime.Now;
        }

        public static int GetDayDiff(string Date1, string Date2)
        {
            return (_DateTime(Date1).Date - _DateTime(Date2).Date).Days;
        }

        public static string AddTimeDay(string Date, int Day)
        {
            return _DateTime(Date).AddDays(Day).ToString("yyyy-MM-dd");
        }

        public static DataTable GetDataTable(vmap Data)
        {
            DataTable Table = new DataTable();
            foreach (smap Row in Data)
            {
                foreach (string Kay in Row.GetKay()) if (!Table.Columns.Contains(Kay)) Table.Columns.Add(Kay);
                DataRow Line = Table.NewRow();
                foreach (var Item in Row.each()) Line[Item.Key] = Item.Value;
                Table.Rows.Add(Line);
            }
            return Table;
        }
    }
}
