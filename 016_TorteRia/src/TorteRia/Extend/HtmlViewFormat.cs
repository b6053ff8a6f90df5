/*
 * Hooks the control's CustomDisplayText event so the format base can replace each property's
 * display text.
 */
using DevExpress.Utils.Html.StyleSheets;
using DevExpress.XtraEditors;
using System.Windows.Forms;

namespace TorteRia.Extend
{
    /// <summary>列显示格式化</summary>
    public class HtmlViewFormat: HtmlFormatBase
    {
        private HtmlContentControl m_View;
        public HtmlViewFormat(HtmlContentControl View)
        {
            m_View = View;
            m_View.CustomDisplayText -= OnColumnDisplayText;
            m_View.CustomDisplayText += OnColumnDisplayText;
        }

        void OnColumnDisplayText(object sender, HtmlContentCustomDisplayTextEventArgs e)
        {
            string Field = e.PropertyName;
            string Value = GetDisplayText(Field, e.DisplayText);
            // A null result from GetDisplayText keeps the control's own text for that property.
            if (Value == null) return;
            e.DisplayText = Value;
        }
    }
}
