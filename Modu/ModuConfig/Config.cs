/*
 * Holds process-wide settings in static fields with built-in defaults. Load replaces them from an
 * INI-style file, while the shift and Role fields are filled elsewhere. The file is read as UTF-8
 * lines: blanks and comments are skipped, section headers prefix the keys, and each key=value
 * becomes Section.Key before the known keys are copied over their defaults. The MAC address is
 * looked up on first use and then cached.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using ModuBase;
using ModuHandleBase;

namespace ModuConfig
{
    // 运行配置：读自设置文件（Config.ini），签到后填 Role
    public static class Config
    {
        private static string m_ComputerMac;

        public static string DBHost = "127.0.0.1";
        public static int DBPort = 3306;
        public static string DBName = "torteria";
        public static string DBUser = "torteria";
        public static string DBPass = "";

        public static string ShopNo = "";
        public static string UserNo = "";
        public static string UserPass = "";
        public static UserModuType ModuType = UserModuType.Buy;

        // 当前班次
        public static string ShiftSID = "";

        // 当前角色的功能参数
        public static RoleConfig Role = new RoleConfig(new smap());

        // 本机网卡地址，形如 00-1A-2B-3C-4D-5E
        public static string ComputerMac
        {
            get
            {
                // Caches on first read; even an empty result counts, because only null triggers a
                // new lookup.
                if (m_ComputerMac == null) m_ComputerMac = ReadMac();
                return m_ComputerMac;
            }
        }

        // File 为 null：环境变量 TORTERIA_CONFIG，否则程序目录下 Config.ini
        public static void Load(string File)
        {
            if (File == null) File = Environment.GetEnvironmentVariable("TORTERIA_CONFIG");
            // An empty environment value also falls back to Config.ini in the application base
            // directory.
            if (sys.IsNullOrEmpty(File)) File = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config.ini");

            smap Data = new smap();
            string Section = "";
            foreach (string Line in System.IO.File.ReadAllLines(File, Encoding.UTF8))
            {
                string Text = Line.Trim();
                if (Text == "" || Text.StartsWith(";") || Text.StartsWith("#")) continue;
                // A header such as [Database] makes later keys read as Database.Host,
                // Database.Port and so on.
                if (Text.StartsWith("[")) { Section = Text.Trim('[', ']').Trim(); continue; }
                int Index = Text.IndexOf('=');
                // Splits at the first '=', so values may contain '='; a line that starts with '='
                // has Index 0 and is dropped. For example, "Port = 3307" under [Database] gives
                // Database.Port = 3307.
                if (Index > 0) Data.Add(Section + "." + Text.Substring(0, Index).Trim(), Text.Substring(Index + 1).Trim());
            }

            DBHost = Data.Get("Database.Host", DBHost);
            // Goes through text so that a missing key keeps the current port.
            DBPort = Data.Get("Database.Port", DBPort.ToStr()).ToInt();
            DBName = Data.Get("Database.Name", DBName);
            DBUser = Data.Get("Database.User", DBUser);
            DBPass = Data.Get("Database.Password", DBPass);
            ShopNo = Data.Get("Sign.ShopNo", ShopNo);
            UserNo = Data.Get("Sign.UserNo", UserNo);
            UserPass = Data.Get("Sign.Password", UserPass);
            // Parsing ignores case, so "buy" matches Buy; an unknown name makes Enum.Parse throw.
            ModuType = (UserModuType)Enum.Parse(typeof(UserModuType), Data.Get("Sign.ModuType", ModuType.ToString()), true);
        }

        private static string ReadMac()
        {
            // Skips loopback and all-zero addresses, prefers adapters that are up, then sorts by
            // name, so the same adapter set always gives the same pick.
            var Card = NetworkInterface.GetAllNetworkInterfaces()
                .Where(s => s.NetworkInterfaceType != NetworkInterfaceType.Loopback && s.GetPhysicalAddress().GetAddressBytes().Any(b => b != 0))
                .OrderBy(s => s.OperationalStatus == OperationalStatus.Up ? 0 : 1).ThenBy(s => s.Name)
                .FirstOrDefault();
            if (Card == null) return "";
            // Each byte becomes two uppercase hex digits, and the digits are joined by hyphens.
            return string.Join("-", Card.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")));
        }
    }
}
