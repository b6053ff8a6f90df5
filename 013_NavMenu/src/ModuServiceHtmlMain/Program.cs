using System;
using System.Windows.Forms;
using ModuConfig;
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
            Config.Load(null);
            ConnectManag Connect = new ConnectManag();
            string Err;
            if (!new SignManag(Connect).SignIn(Config.UserNo, Config.UserPass, out Err))
            {
                Console.Error.WriteLine(Err);
                return 1;
            }
            Application.EnableVisualStyles();
            Application.Run(new FormMain(BusinOpera.GetBusinType(Connect.GetBusinNo()), Connect));
            return 0;
        }
    }
}
