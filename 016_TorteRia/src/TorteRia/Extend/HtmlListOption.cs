/*
 * Sets the ItemsView grid's background, seen in areas without items, from an HTML color string
 * such as #F0F0F0.
 */
using DevExpress.XtraGrid.Views.Items;
using System.Drawing;

namespace TorteRia.Extend
{
    public class HtmlListOption
    {
        private ItemsView m_ItemView;

        public HtmlListOption(ItemsView View)
        {
            m_ItemView = View;
        }

        // 空白区域的背景色
        public void SetEmptyColor(string Color)
        {
            m_ItemView.GridControl.BackColor = ColorTranslator.FromHtml(Color);
        }
    }
}
