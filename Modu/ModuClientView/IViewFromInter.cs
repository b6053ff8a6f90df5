/*
 * Implementers expose their page window as a WinForms UserControl that a host can add.
 */
using System.Windows.Forms;

namespace ModuClientView
{
    // 页面的显示窗体
    public interface IViewFromInter
    {
        UserControl GetUserControl();
    }
}
