/*
 * Connects the category pager to an HTML tile on a touch screen. AddViewBind registers a CateList
 * tile and a CatePage view, whose create callbacks set layout, styling, templates and click
 * handlers. InitData then fills the tile with the first page of up to 20 categories. A category
 * click is turned into a CateEntityMeta and passed to the callback given at construction. Prev and
 * Next clicks page through the categories after the page size is reset to what the tile can show,
 * and GetSelectedCate reads the selected CateNo back from the tile.
 */
using System;
using System.Windows.Forms;
using ModuBase;
using ModuViewBind;
using TorteRia;
using NorleZo;
using ModuDevice;
using ModuConfig;
using ModuHandleBase;
using ModuHandleDict;
using ModuClientView;
namespace CalreZa.Prod
{
    class ProdCateWidget
    {
        public delegate void DelegateItemClick(CateEntityMeta Item);

        private BaseView m_BaseView;

        private TouchSimpHtml m_ViewFrom;

        private ProdCateHandle m_CateHandle;

        /// <summary>
        /// Must be non-null, because OnCateClick calls it directly on every category click.
        /// </summary>
        private DelegateItemClick OnItemClick = null;

        public ProdCateWidget(TouchSimpHtml ViewFrom, BaseView BaseView, DelegateItemClick Call)
        {
            m_ViewFrom = ViewFrom;
            m_BaseView = BaseView;
            m_CateHandle = new ProdCateHandle(BaseView.m_Connect);
            OnItemClick = Call;
        }

        public void InitData()
        {
            // A fixed size of 20 is used at first; OnPageClick later replaces it with the number
            // of tiles the area can show.
            m_CateHandle.SetPageSize(20);
            m_ViewFrom.SetFieldSource("CateList", m_CateHandle.GetPageData(0).ToVmap());
        }

        public String GetSelectedCate()
        {
            return m_ViewFrom.GetHtmlTile("CateList").GetSelected("CateNo");
        }

        public void AddViewBind(ViewBind View)
        {
            View.AddField(new ViewStyle("100%,62", 100) { Margin = 0, MarginBottom = 0 }, new FieldHtmlTile("CateList", OnCateListCreate), new FieldHtmlView("CatePage", OnCatePageCreate));
        }

        public void OnCateListCreate(String kay, HtmlTileData HtmlTile)
        {
            // Uses fixed 130 by 42 tiles with scrolling turned off, so categories beyond the
            // visible area are reached only through the CatePage buttons.
            HtmlTile.SetTableLayout(130, 42);
            HtmlTile.Option.SetItemBorderVisibility(false);
            HtmlTile.Option.SetBackgroundColor("#edecf1");
            HtmlTile.Option.SetTileMargin(8, 0, 8, 8);
            HtmlTile.Option.SetScrollNone();
            HtmlTile.SetCallItemClick(OnCateClick);
            HtmlTile.SetTemplate(this.GetType().Assembly, "ProdSelect.CateList");
        }

        private void OnCatePageCreate(string kay, HtmlViewData HtmlView)
        {
            HtmlView.Event.AddClick(OnPageClick);
            HtmlView.SetTemplate(this.GetType().Assembly, "ProdSelect.CatePage");
        }

        /// <summary>
        /// Sets the page size to the number of tiles the visible area can show, so a page holds no
        /// more than fits.
        /// </summary>
        private void UpPageSize()
        {
            var AreaSize = m_ViewFrom.GetHtmlTile("CateList").Option.GetShowAreaSize();
            m_CateHandle.SetPageSize(AreaSize);
        }

        private void OnCateClick(smap Info)
        {
            OnItemClick(new CateEntityMeta(Info));
        }

        private void OnPageClick(string ID, HtmlEventArgs Event)
        {
            // Resizing first makes Prev and Next page by the current visible count. The pager
            // keeps its page number across the change, so a new size shifts which items that
            // number covers; page 1 starts at item 20 with size 20 but at item 10 with size 10.
            UpPageSize();
            var HtmlTile = m_ViewFrom.GetHtmlTile("CateList");

            // IDs other than Prev and Next are ignored.
            if (ID == "Prev")
            {
                HtmlTile.SetData(m_CateHandle.PrevPage().ToVmap());
            }
            else if (ID == "Next")                
            {
                HtmlTile.SetData(m_CateHandle.NextPage().ToVmap());
            }
        }
    }
}
