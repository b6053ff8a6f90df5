/*
 * A borderless form for the customer screen, moved onto the second monitor when there is one. It
 * shows the shop name and a greeting, and subscribes to the "Screen" channel. On "ProdBuyList" it
 * lists each item's name, count and sum, followed by the total.
 */
using System.Drawing;
using System.Windows.Forms;
using ModuBase;
using ModuData;
using ModuMQ;

namespace ModuClientView
{
    // 顾客屏（第二块屏幕）：门店名称与欢迎语，收到 Screen 通道的购物车时列出商品与合计
    public class FormScreen : Form
    {
        private Label m_Cart = new Label() { Dock = DockStyle.Right, Width = 420 };

        public FormScreen(ConnectManag Connect)
        {
            Text = "顾客屏";
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            // With a single monitor, the bounds are left unchanged.
            if (Screen.AllScreens.Length > 1) Bounds = Screen.AllScreens[1].Bounds;
            smap Sign = Connect.GetSignInfo();
            // With no sign-in info, only the greeting is shown. The cart label is added later, so
            // it docks first on the right, and the greeting fills the rest.
            Controls.Add(new Label() { Text = (Sign == null ? "" : Sign["ShopName"] + "\n") + "欢迎光临", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Font = new Font(Font.FontFamily, 36) });
            Controls.Add(m_Cart);
            MQBind.Bind("Screen", OnScreenData);
        }

        private void OnScreenData(string Kay, object Data)
        {
            // Other keys are ignored, as are messages that arrive after the form is disposed.
            if (Kay != "ProdBuyList" || IsDisposed) return;
            string Text = "";
            double Sum = 0;
            // Data must enumerate BaseMeta items. The total adds the parsed ItemSum values; e.g.
            // 10 and 5.5 give 15.5.
            foreach (BaseMeta Item in (System.Collections.IEnumerable)Data)
            {
                smap Line = Item.GetValue();
                Text += Line["ProdName"] + "  ×" + Line["ItemCnt"] + "  " + Line["ItemSum"] + "\n";
                Sum += Line["ItemSum"].ToDouble();
            }
            m_Cart.Text = Text + "合计 " + Sum.ToStr();
        }
    }
}
