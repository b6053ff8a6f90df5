/*
 * Shared helpers for null-tolerant splitting and substrings, double checks with a 0.000001
 * tolerance, date and ID text in fixed formats, and conversion of vmap rows to and from line text,
 * '|' grids and DataTable. The splitting and substring helpers read null as empty; FormatDay and
 * FormatTime need non-null input.
 */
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
            // Empty pieces are dropped and null reads as empty: separ("a,,b", ',') gives a, b, and
            // separ(null, ',') gives nothing.
            return new vstring((Text ?? "").Split(new char[] { Separ }, StringSplitOptions.RemoveEmptyEntries));
        }

        public static vstring separ(string Text)
        {
            return separ(Text, ',');
        }

        // Mode：0 去掉空项
        public static vstring separ(string Text, char Separ, int Mode)
        {
            // A non-zero Mode keeps empty pieces, so "a,,b" gives a, "", b and "" gives one empty
            // item.
            return Mode == 0 ? separ(Text, Separ) : new vstring((Text ?? "").Split(Separ));
        }

        // 逗号分隔，保留空项，不足 Size 项时补 ""
        public static vstring separ(string Text, int Size)
        {
            // Text is never cut down to Size: "a" with Size 3 gives a, "", "", while "a,b,c,d"
            // with Size 2 keeps four items.
            vstring Result = new vstring((Text ?? "").Split(','));
            while (Result.Count < Size) Result.Add("");
            return Result;
        }

        // 分隔为集合，键值相同
        public static smap sepam(string Text, char Separ = ',')
        {
            return separ(Text, Separ).Tosmap(s => s, s => s);
        }

        public static string SubString(string Text, int Start)
        {
            Text = Text ?? "";
            // A Start past the end gives "" instead of throwing; a negative Start still throws
            // from Substring.
            return Start >= Text.Length ? "" : Text.Substring(Start);
        }

        public static string SubString(string Text, int Start, int Length)
        {
            Text = SubString(Text, Start);
            // Length is capped at what remains: ("abcdef", 2, 3) gives "cde" and ("abc", 1, 10)
            // gives "bc".
            return Length >= Text.Length ? Text : Text.Substring(0, Length);
        }

        public static bool IsNumberic(string Value)
        {
            double Result;
            // Uses the invariant culture with Float style: "1e3" and " -2.5 " pass, while "1,000"
            // and null fail.
            return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out Result);
        }

        public static bool IsGreaterThan(double Value1, double Value2)
        {
            return Value1 > Value2 + 0.000001;
        }

        // 日期时间取日期部分
        public static string FormatDay(string Value)
        {
            return Value.Length > 10 ? Value.Substring(0, 10) : Value;
        }

        // 枚举在所列值中（列表可混有空的数组）
        public static bool IsIn(Enum Value, params object[] List)
        {
            // Array.IndexOf compares with Equals, so only an enum of the same type and value
            // matches; an int or an array in List never does.
            return Array.IndexOf(List, Value) >= 0;
        }

        // 日期时间取时间部分
        public static string FormatTime(string Value)
        {
            // Skips 11 characters, the date and the space, and leaves HH:mm:ss; text of 11
            // characters or fewer comes back whole.
            return Value.Length > 11 ? Value.Substring(11) : Value;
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
            // Gives the underlying number, so BusinType.Cake gives "4".
            return Convert.ToInt32(Value).ToString();
        }

        // 两位小数
        public static string _2d(double Value)
        {
            return Value.ToString("0.00", CultureInfo.InvariantCulture);
        }

        // 补零到 Length 位
        public static string _FixNum(int Value, int Length)
        {
            // Only pads: 7 with Length 3 gives "007", and 1234 stays "1234".
            return Value.ToString().PadLeft(Length, '0');
        }

        public static string GetPID()
        {
            return Guid.NewGuid().ToString("N");
        }

        // 毫秒时间戳
        public static long GetTimeStamp()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        public static string GetSID()
        {
            return GetSID("");
        }

        public static string GetSID(string Head)
        {
            // Builds Head, then 12 digits of local time to the second with a two-digit year, then
            // 8 uppercase hex digits of a new Guid, so the result is 20 characters longer than
            // Head.
            return Head + DateTime.Now.ToString("yyMMddHHmmss") + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpper();
        }

        public static string GetDay()
        {
            return DateTime.Now.ToString("yyyy-MM-dd");
        }

        // 今天加 Day 天
        // 当前时间 yyyy-MM-dd HH:mm:ss
        public static string GetTime()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        public static string GetDay(int Day)
        {
            return DateTime.Now.AddDays(Day).ToString("yyyy-MM-dd");
        }

        public static bool IsBool(string Value)
        {
            // Only "1" or "true" in any case count; "yes", "0" and null are false.
            return Value == "1" || string.Equals(Value, "true", StringComparison.OrdinalIgnoreCase);
        }

        // 无法识别的日期取当前时间
        public static DateTime _DateTime(string Value)
        {
            DateTime Result;
            // Parses with the current culture; null or unparsable text becomes the current local
            // time, and GetDayDiff and AddTimeDay inherit this.
            return DateTime.TryParse(Value, out Result) ? Result : DateTime.Now;
        }

        public static int GetDayDiff(string Date1, string Date2)
        {
            // Compares date parts only, Date1 minus Date2, so a later Date1 gives a positive count
            // whatever the clock times are.
            return (_DateTime(Date1).Date - _DateTime(Date2).Date).Days;
        }

        public static string AddTimeDay(string Date, int Day)
        {
            return _DateTime(Date).AddDays(Day).ToString("yyyy-MM-dd");
        }

        // 数据集与文本互转：行以换行分隔，键=值以 & 分隔，键值经 URI 转义
        public static string vmapTostring(vmap Data)
        {
            // Keys and values are URI-escaped so '&', '=' and newlines inside them cannot break
            // the format; a value x&y is written x%26y.
            return string.Join("\n", Data.ConvertAll(Row => string.Join("&", Row.GetKay().ConvertAll(s => Uri.EscapeDataString(s) + "=" + Uri.EscapeDataString(Row[s])))));
        }

        public static vmap stringTovmap(string Text)
        {
            vmap Result = new vmap();
            // separ drops empty lines, so a row with no keys, written as an empty line, does not
            // come back.
            foreach (string Line in separ(Text, '\n'))
            {
                smap Row = new smap();
                // Each item must contain '='; an item without one throws IndexOutOfRangeException.
                foreach (string Item in separ(Line, '&')) Row.Add(Uri.UnescapeDataString(Item.Split('=')[0]), Uri.UnescapeDataString(Item.Split('=')[1]));
                Result.Add(Row);
            }
            return Result;
        }

        // 表格字段的文本：行以 , 分隔，列以 | 分隔
        public static vector<vstring> stringTovvector(string Text)
        {
            vector<vstring> Result = new vector<vstring>();
            // "a|b,c" gives rows [a, b] and [c]; empty rows are dropped and empty cells kept.
            foreach (string Row in separ(Text, ',')) Result.Add(new vstring(Row.Split('|')));
            return Result;
        }

        // 各列依次取 Fields 的键
        public static vmap ToVmap(this vector<vstring> List, string Fields)
        {
            vstring Kays = separ(Fields, ',');
            vmap Result = new vmap();
            foreach (vstring Row in List)
            {
                smap Info = new smap();
                // Missing cells become "" and cells beyond Fields are ignored, so with Fields
                // "No,Name,Qty" the row [1, A] gives Qty "".
                for (int i = 0; i < Kays.Count; i++) Info.Add(Kays[i], i < Row.Count ? Row[i] : "");
                Result.Add(Info);
            }
            return Result;
        }

        public static DataTable GetDataTable(vmap Data)
        {
            DataTable Table = new DataTable();
            foreach (smap Row in Data)
            {
                // Columns are added in the order their keys first appear, with the default string
                // type; rows lacking a column hold DBNull there, including rows added before it
                // appeared.
                foreach (string Kay in Row.GetKay()) if (!Table.Columns.Contains(Kay)) Table.Columns.Add(Kay);
                DataRow Line = Table.NewRow();
                foreach (var Item in Row.each()) Line[Item.Key] = Item.Value;
                Table.Rows.Add(Line);
            }
            return Table;
        }
    }
}
