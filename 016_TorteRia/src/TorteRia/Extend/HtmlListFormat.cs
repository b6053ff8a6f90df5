/*
 * Rewrites ItemsView column display text through the base formatting rules and keeps the grid's
 * own text when no rule applies.
 */
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Items;

namespace TorteRia.Extend
{
    // 列显示格式化
    public class HtmlListFormat : HtmlFormatBase
    {
        private ItemsView m_ItemView;
        public HtmlListFormat(ItemsView View)
        {
            m_ItemView = View;
            m_ItemView.CustomColumnDisplayText += OnColumnDisplayText;
        }

        void OnColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            string Value = GetDisplayText(e.Column.FieldName, e.DisplayText);
            // A null result means no override for this field, so the default text stays.
            if (Value == null) return;
            e.DisplayText = Value;
        }
    }
}
