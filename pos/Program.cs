/*
 * Startup: SignManag.SignStart gives a connection or null, and null ends the process with code 1.
 * Otherwise the shift id from OpenShift goes into Config.ShiftSID before the main form runs, then
 * exit code 0.
 */
using System;
using System.Windows.Forms;
using ModuConfig;
using ModuData;
using ModuHandleBase;
using ModuHandleCorp;

namespace DaltaTorMain
{
    // 前台启动：读设置、连接、以设置中的用户签到、取当班班次（没有时开班）、打开主窗体
    static class Program
    {
        [STAThread]
        static int Main()
        {
            ConnectManag Connect = SignManag.SignStart();
            if (Connect == null) return 1;
            Config.ShiftSID = new ShiftBuyOpera(Connect).OpenShift(Config.ShopNo, Config.UserNo);
            Application.EnableVisualStyles();
            Application.Run(new FormMain(Connect, Config.ModuType));
            return 0;
        }
    }
}
