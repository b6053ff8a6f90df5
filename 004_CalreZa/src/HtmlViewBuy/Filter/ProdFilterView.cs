/*
 * Provides a search-as-you-type product picker. Every change to the Text edit box searches
 * products by the typed text, shows up to ten matches and fills in their 80x80 thumbnails
 * asynchronously. A click on a match marks it selected and passes it, with quantity 1, to the
 * IProdDetailData given to the constructor. Each search replaces the bound entity's ProdList, and
 * the gallery writes loaded images back into those items through the IGalleryLoadImg members.
 */
using System.Drawing;
using ModuBase;
using ModuData;
using ModuControl;
using ModuConfig;
using TorteRia;
using ModuHandleBase;
using ModuHandleDict;
using DalsaRio;

namespace CalreZa
{
    class ProdFilterView : BaseHtmlView, IGalleryLoadImg
    {
        TouchHtmlView m_ViewFrom;
        ProdSearchOpera m_SearchOpera;

        Filter.FilterEntityMeta m_Entity;
        /// <summary>
        /// Receives each clicked product; it is set once by the constructor and not replaced.
        /// </summary>
        IProdDetailData m_SelectInter;
        GalleryOpera m_Gallery;

        public ProdFilterView(IProdDetailData Inter)
        {
            m_SelectInter = Inter;
        }

        //各种初始化
        public override void InitControl()
        {
            m_ViewFrom = new TouchHtmlView(this);

            InitBind();

            // The view width is the width of the open form named FormMain minus 325; that form
            // must be open, or the lookup returns null and the access throws.
            int we = System.Windows.Forms.Application.OpenForms["FormMain"].Width - 325;
            SetFromSize(we, 0);
            AddViewFrom(m_ViewFrom);
        }
        //数据初始化
        private void InitBind()
        {
            m_Entity = new Filter.FilterEntityMeta();
            m_Gallery = new GalleryOpera(m_Connect);
            m_Gallery.SetImgSize(80, 80);
            m_SearchOpera = new ProdSearchOpera(m_Connect, Config.ShopNo, "");

            m_ViewFrom.AddWidget(new KeyBoardWidget(KeyBoardMode.Abc));
            HtmlViewData HtmlView = m_ViewFrom.GetHtmlView();
            // Typing in the Text field fires OnChangedEvent on every change, so a search runs per
            // keystroke rather than on a confirm button.
            HtmlView.Control.SetEdit("Text", new HtmlEditStyle() { OnChanged = OnChangedEvent, FontSize = 21, ImeDisable = true }); ;
            HtmlView.Event.AddClick("ProdItem", OnProdClick);

            m_ViewFrom.BindData(m_Entity);
        }

        private void OnChangedEvent(string Kay, string Value)
        {
            OnSearch();
        }
        //查询操作
        private void OnSearch()
        {
            string text = m_ViewFrom.GetHtmlView().GetFieldValue("Text");
            // Empty text returns early, so clearing the box leaves the previous matches on screen.
            if (sys.IsNullOrEmpty(text)) return;
            ProdList list = m_SearchOpera.SearchProdList(text).Slice(0,10).ToMetaList<ProdList>();
            m_Entity.ProdList = new Filter.FilterEntityMeta.ItemList(list);
            // The gallery gets the new item list and this view as callback target, so thumbnails
            // arrive through SetImg after the list is shown.
            m_Gallery.AsyncLoad(m_Entity.ProdList, this);
            m_ViewFrom.RefreshData();
        }
        //选择菜品
        private void OnProdClick(string ID, HtmlEventArgs Event)
        {
            //菜品检索
            ProdMeta prod = m_SearchOpera.FindProdInfo(Event.Slot);
            if (prod == null) return;
            m_Entity.ProdList.SetSelect(prod.ProdNo);
            m_SelectInter.AddProdItem(prod, 1);
        }

        //处理图片
        string IGalleryLoadImg.GetFileName(BaseMeta Item)
        {
            // Items must be ItemMeta; with any other type the as-cast yields null and reading
            // ProdImg throws.
            return (Item as Filter.FilterEntityMeta.ItemMeta).ProdImg;
        }
        void IGalleryLoadImg.SetImg(BaseMeta Item, Image Img)
        {
            (Item as Filter.FilterEntityMeta.ItemMeta).GalleryImg = Img;
        }
    }
}
