/*
 * Shows one page of products as an image tile grid with a paging and sort bar, and passes a tapped
 * product to the caller's delegate. SetProdList sets the filter on a ProdListHandle, sizes pages
 * to the number of tiles the grid can show, and binds the first page. The paging buttons and the
 * sort box rebind through UpViewData. Each page given to UpViewData is also handed to a
 * GalleryOpera for asynchronous image loading. The gallery calls back through the IGalleryLoadImg
 * members to read each item's image file name and to store the loaded image on it. The lookups use
 * the "ProdList" and "ProdPage" keys that AddViewBind registers.
 */
using System;
using System.Reflection;
using System.Drawing;
using System.IO;
using ModuBase;
using ModuDevice;
using ModuData;
using ModuViewBind;
using TorteRia;
using ModuHandleMarket;
using ModuHandleBase;
using ModuInterBuy;
using ModuConfig;
using ModuClientView;
using ModuClientControl;
using NorleZo;

namespace CalreZa
{
    class ProdListWidget: IGalleryLoadImg
    {
        public delegate void DelegateItemClick(Prod.ProdEntityMeta Item);
        /// <summary>
        /// Set by the constructor and called on every tile click; OnProdClick invokes it directly.
        /// </summary>
        private DelegateItemClick OnItemClick = null;

        private BaseView m_BaseView = null;
        private TouchSimpHtml m_ViewFrom = null;
        private ProdListHandle m_ProdHandle = null;
        private GalleryOpera m_Gallery = null;

        public ProdListWidget(TouchSimpHtml ViewFrom, BaseView BaseView, DelegateItemClick Call)
        {
            m_ViewFrom = ViewFrom;
            m_BaseView = BaseView;
            m_ProdHandle = new ProdListHandle(BaseView.m_Connect);
            m_Gallery = new GalleryOpera(BaseView.m_Connect);
            // Gallery images are requested at 80 by 80.
            m_Gallery.SetImgSize(80, 80);
            OnItemClick = Call;
        }

        public void InitData()
        {
        }

        public void SetProdList(Prod.ProdFilterType Type, string Value)
        {
            // A new filter always restarts at page index 0. The page size is refreshed first, so
            // the handle splits results by what currently fits in the grid.
            m_ProdHandle.SetViewData(Type, Value);
            UpPageSize();
            UpViewData(m_ProdHandle.NumPage(0));
        }

        public void AddViewBind(ViewBind View)
        {
            View.AddField(new ViewStyle() { FillHeight = true, Margin = 0 }, new FieldHtmlTile("ProdList", OnProdListCreate));
            View.AddField(new ViewStyle(60) { Margin = 0 }, new FieldHtmlView("ProdPage", OnProdPageCreate));
        }

        private static Image GetImg(string Img)
        {
            Assembly Assembly = typeof(ProdListWidget).Assembly;
            // The resource name is a fixed prefix plus Img plus ".png", so "back.background"
            // becomes "CalreZa.Resources.ProdSelect.ProdList.back.background.png". A resource that
            // is not embedded gives null.
            Stream Img32 = Assembly.GetManifestResourceStream("CalreZa.Resources.ProdSelect.ProdList." + Img + ".png");
            if (Img32 == null) return null;
            return Image.FromStream(Img32);
        }

        public void OnProdListCreate(string Kay, HtmlTileData HtmlTile)
        {
            HtmlTile.SetTableLayout(165, 110);
            HtmlTile.Option.SetItemBorderVisibility(true);
            HtmlTile.Option.SetBackgroundImage(GetImg("back.background"));
            HtmlTile.Option.SetItemMargin(10, 0, 10, 10);
            HtmlTile.SetCallItemClick(OnProdClick);
            HtmlTile.SetTemplate(GetType().Assembly, "ProdSelect.ProdList");
        }

        public void OnProdPageCreate(string Kay, HtmlViewData HtmlView)
        {
            HtmlView.Event.AddClick(OnPageClick);
            // The keys "1" to "4" reach OnSortChanged as Value and are cast to Prod.ProdSortType
            // there.
            HtmlView.Widget.SetComboBox("Sort", SmapBuilder.Builder("1", "编号").Add("2", "价格").Add("3", "名称").Add("4", "销量").Add(), OnSortChanged);
            HtmlView.SetTemplate(GetType().Assembly, "ProdSelect.ProdPage");
            HtmlView.BindData(m_ProdHandle.GetPageEntity());
        }

        private void UpPageSize()
        {
            // The page size equals the tile count of the visible area, so one page fills the grid.
            int Size = m_ViewFrom.GetHtmlTile("ProdList").Option.GetShowAreaSize();
            m_ProdHandle.SetPageSize(Size);
        }

        public void OnProdClick(smap Info)
        {
            OnItemClick(new Prod.ProdEntityMeta(Info));
        }

        private void OnSortChanged(HtmlEventArgs Event, string Value)
        {
            // A sort change restarts at page index 0.
            m_ProdHandle.SetSortType((Prod.ProdSortType)Value.ToInt());
            UpViewData(m_ProdHandle.NumPage(0));
        }

        private void OnPageClick(string ID, HtmlEventArgs Event)
        {
            // The page size is read again before paging, so a grid that has changed size gets
            // matching pages.
            UpPageSize();

            Prod.ProdEntityList Data = null;

            if (ID == "Prev")
            {
                Data = m_ProdHandle.PrevPage();
            }
            else if (ID == "Next")
            {
                Data = m_ProdHandle.NextPage();
            }
            else if (ID == "PageNum")
            {
                // Slot holds a 1-based page number and NumPage takes a 0-based index, so slot "3"
                // loads NumPage(2).
                Data = m_ProdHandle.NumPage(Event.Slot.ToInt() - 1);
            }

            // Any other ID leaves Data null, and UpViewData then returns without changing the
            // view.
            UpViewData(Data);
        }

        private void UpViewData(Prod.ProdEntityList Data)
        {
            if (Data == null) return;

            // Loading starts before the grid binds; images arrive later through SetImg.
            m_Gallery.AsyncLoad(Data, this);
            m_ViewFrom.GetHtmlTile("ProdList").BindData(Data);
            m_ViewFrom.GetHtmlView("ProdPage").BindData(m_ProdHandle.GetPageEntity());
        }

        string IGalleryLoadImg.GetFileName(BaseMeta Item)
        {
            // The product's ProdImg is the file name the gallery loads.
            return (Item as Prod.ProdEntityMeta).ProdImg;
        }

        void IGalleryLoadImg.SetImg(BaseMeta Item, Image Img)
        {
            (Item as Prod.ProdEntityMeta).GalleryImg = Img;
        }
    }
}
