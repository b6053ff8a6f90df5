/*
 * Entry point: signs in through SignManag, exits with code 1 when no connection results, otherwise
 * runs the main window for the connection's business type and returns 0.
 */
using System;
using System.Windows.Forms;
using ModuData;
using ModuHandleBase;

namespace ModuServiceHtmlMain
{
    // 后台启动：读设置、连接、以设置中的用户签到、打开主窗体
    static class Program
    {
        [STAThread]
        static int Main()
        {
            ConnectManag Connect = SignManag.SignStart();
            if (Connect == null) return 1;
            Application.EnableVisualStyles();
            Application.Run(new FormMain(BusinOpera.GetBusinType(Connect.GetBusinNo()), Connect));
            return 0;
        }
    }
}
