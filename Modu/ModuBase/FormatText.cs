/*
 * Formats an expiry time as a message based on the whole calendar days left until it.
 */
using System;

namespace ModuBase
{
    // 显示用的文字
    public static class FormatText
    {
        // 有效期提示：已过期、今天到期、N天后到期
        public static string TimeExpireTip(string Time)
        {
            if (sys.IsNullOrEmpty(Time)) return "";
            // Compares dates only, so an expiry at any hour tomorrow gives 1 and "1天后到期".
            int Day = (sys._DateTime(Time).Date - DateTime.Today).Days;
            if (Day < 0) return "已过期";
            if (Day == 0) return "今天到期";
            return Day + "天后到期";
        }
    }
}
