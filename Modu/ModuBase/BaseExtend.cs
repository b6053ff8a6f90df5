/*
 * Extension helpers for converting between strings and numbers in the invariant culture, where
 * text that cannot be parsed becomes 0, plus text forms of values, string joins, a comparison with
 * tolerance and list checks built on sys helpers.
 */
using System.Collections.Generic;
using System;
using System.Globalization;

namespace ModuBase
{
    // 扩展方法
    public static class BaseExtend
    {
        public static int ToInt(this string Value)
        {
            // Truncates toward zero after the double parse, so "3.9" gives 3 and "-3.9" gives -3;
            // non-numeric text gives 0.
            return (int)Value.ToDouble();
        }

        public static double ToDouble(this string Value)
        {
            double Result;
            // Accepts forms like "1e3" and "-2.5" but no thousands separator, so "1,234" gives 0,
            // as does null.
            return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out Result) ? Result : 0;
        }

        public static string ToStr(this int Value)
        {
            return Value.ToString();
        }

        public static string ToStr(this double Value)
        {
            // Rounding to six places hides binary noise, so 0.1+0.2 prints as 0.3.
            return Math.Round(Value, 6).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Plain static method, not an extension; null gives an empty string.
        /// </summary>
        public static string ToStr(object Value)
        {
            if (Value is double) return ((double)Value).ToStr();
            if (Value is bool) return (bool)Value ? "1" : "0";
            if (Value is Enum) return sys._i((Enum)Value);
            if (Value is DateTime) return ((DateTime)Value).ToString("yyyy-MM-dd HH:mm:ss");
            return Convert.ToString(Value, CultureInfo.InvariantCulture) ?? "";
        }

        public static string ToStr(this IEnumerable<string> Value, string Separ)
        {
            return string.Join(Separ, Value);
        }

        public static bool IsLessThan(this double Value, double Other)
        {
            // True only when Value is below Other by more than 0.000001, so 0.9999995 is not less
            // than 1.
            return Value < Other - 0.000001;
        }

        public static bool IsNullOrEmpty(this string Value)
        {
            return string.IsNullOrEmpty(Value);
        }

        public static vstring separ(this string Value)
        {
            // Splits on commas.
            return sys.separ(Value, ',');
        }

        public static bool IsIn<T>(this T Value, params T[] List)
        {
            return sys.IsIn(Value, List);
        }

        // Digits 位小数的文本
        public static string d(this double Value, int Digits)
        {
            // Fixed-point text in the invariant culture, so 2.5.d(2) gives 2.50.
            return Value.ToString("F" + Digits, CultureInfo.InvariantCulture);
        }

        // 枚举的整数文本
        public static string i(this Enum Value)
        {
            return sys._i(Value);
        }
    }
}
