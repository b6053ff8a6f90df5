/*
 * Template adapter for an ItemsView: the base template logic writes to the view's HtmlTemplate and
 * image collection, and SetItemTemplate lets a callback choose a template for each row.
 */
using DevExpress.Utils;
using DevExpress.Utils.Html;
using DevExpress.XtraGrid.Views.Items;
using ModuBase;

namespace TorteRia.Extend
{
    public class HtmlListTemplate : HtmlTemplateBase
    {
        private ItemsView m_ItemView;

        public HtmlListTemplate(ItemsView View)
        {
            m_ItemView = View;
        }

        public delegate string DelegateItemTemplate(int Row, BaseMeta Meta);

        // 按行取模板名（同目录下的 <名称>.html）
        public void SetItemTemplate(DelegateItemTemplate Call)
        {
            // Each call adds another handler, so after two calls both run and the later one's
            // template wins; the row arrives as BaseMeta, or null if it is another type.
            m_ItemView.QueryItemTemplate += (s, e) => e.Template.Template = GetHtml(Call(e.RowHandle, e.Row as BaseMeta));
        }

        protected override HtmlTemplate GetTemplate()
        {
            return m_ItemView.HtmlTemplate;
        }

        protected override void SetImages(SvgImageCollection Img)
        {
            m_ItemView.HtmlImages = Img;
        }
    }
}
