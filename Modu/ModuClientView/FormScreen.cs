using System.Drawing;
using System.Windows.Forms;
using ModuBase;
using ModuData;

namespace ModuClientView
{
    // 顾客屏（第二块屏幕）：门店名称与欢迎语
    public class FormScreen : Form
    {
        public FormScreen(ConnectManag Connect)
        {
            Text = "顾客屏";
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            if (Screen.AllScreens.Length > 1) Bounds = Screen.AllScreens[1].Bounds;
            smap Sign = Connect.GetSignInfo();
            Controls.Add(new Label() { Text = (Sign == null ? "" : Sign["ShopName"] + "\n") + "欢迎光临", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Font = new Font(Font.FontFamily, 36) });
        }
    }
}
