// 小票打印机替身（stand-in）：不接硬件，把打印的文字（末尾加空行）追加到文件
// 文件取环境变量 TORTERIA_PRINT_LOG，未设时为程序目录下的 print.log
using System;
using System.IO;

namespace ReceiptPrint
{
    public static class ReceiptPrinter
    {
        public static string LogFile
        {
            get { return Environment.GetEnvironmentVariable("TORTERIA_PRINT_LOG") ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "print.log"); }
        }

        public static void Print(string Text)
        {
            File.AppendAllText(LogFile, Text + Environment.NewLine + Environment.NewLine);
        }
    }
}
