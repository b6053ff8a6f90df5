// 钱箱驱动替身（stand-in）：不接硬件，开钱箱时把一行"时间 端口"追加到日志文件
// 日志文件取环境变量 TORTERIA_CASHBOX_LOG，未设时为程序目录下的 cashbox.log
using System;
using System.IO;

namespace CashDrawer
{
    public static class CashBoxPort
    {
        public static string LogFile
        {
            get { return Environment.GetEnvironmentVariable("TORTERIA_CASHBOX_LOG") ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cashbox.log"); }
        }

        public static void Open(string Port)
        {
            File.AppendAllText(LogFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + Port + Environment.NewLine);
        }
    }
}
