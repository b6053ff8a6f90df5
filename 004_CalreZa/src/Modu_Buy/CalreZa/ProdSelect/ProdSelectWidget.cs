/*
 * Builds the product picking pane, with a category list and a product grid in one ViewBind, and
 * turns a chosen product into an order line through IProdDetailData. Category taps and searches
 * both feed ProdListWidget.SetProdList, and product taps go to AddProdItem. AddProdItem sends pack
 * products to AddPackItem and returns early for items marked IsSpec. For other items it asks for a
 * weight when the product is weighed, and it opens a taste dialog when the product has tastes.
 * Cancelling any of these dialogs adds nothing.
 */
using ModuBase;
using ModuDevice;
using ModuData;
using ModuViewBind;
using TorteRia;
using ModuHandleMarket;
using ModuInterBuy;
using ModuConfig;
using DalsaRio;
using ModuHandleBase;
using ModuClientView;
using ModuClientControl;
using ModuHandleBuy;
using ModuInterTake;
using NorleZo;

namespace CalreZa
{
    class ProdSelectWidget : IProdSelectData
    {
        private BaseView m_BaseView = null;
        private TouchSimpHtml m_ViewFrom = null;
        private SyemOpera m_SyemOpera = null;
        private ProdPackOpera m_PackOpera = null;
        private Prod.ProdCateWidget m_CateWidget = null;
        private ProdListWidget m_ProdWidget = null;
        private WeighProdWidget m_WeighWidget = null;
        private IProdDetailData m_DetailInter = null;

        public ProdSelectWidget(TouchSimpHtml ViewFrom, BaseView BaseView, IProdDetailData Inter)
        {
            m_ViewFrom = ViewFrom;
            m_BaseView = BaseView;
            m_DetailInter = Inter;
            // The child widgets are created in the constructor, so GetViewBind and InitData can be
            // called right after.
            InitBind();
        }

        private void InitBind()
        {
            m_SyemOpera = new SyemOpera(m_BaseView.m_Connect);
            m_PackOpera = new ProdPackOpera(m_BaseView.m_Connect);
            m_CateWidget = new Prod.ProdCateWidget(m_ViewFrom, m_BaseView, OnCateItemClick);
            m_ProdWidget = new ProdListWidget(m_ViewFrom, m_BaseView, OnProdItemClick);
            m_WeighWidget = new WeighProdWidget(m_BaseView);
        }

        public void InitData()
        {
            m_CateWidget.InitData();
        }

        /// <summary>
        /// A new ViewBind is built on each call, holding the category fields followed by the
        /// product list and paging fields.
        /// </summary>
        public ViewBind GetViewBind()
        {
            ViewBind Left = new ViewBind();
            m_CateWidget.AddViewBind(Left);
            m_ProdWidget.AddViewBind(Left);
            return Left;
        }

        public void SearchProd(string Search)
        {
            // An empty search goes back to the products of the currently selected category.
            if (Search == "")
            {
                string CateNo = m_CateWidget.GetSelectedCate();
                m_ProdWidget.SetProdList(Prod.ProdFilterType.CateNo, CateNo);
            }
            else
            {
                m_ProdWidget.SetProdList(Prod.ProdFilterType.Search, Search);
            }
        }

        private void OnCateItemClick(Prod.CateEntityMeta Item)
        {
            // Each category entry carries its own filter type, so it can select by something other
            // than CateNo.
            m_ProdWidget.SetProdList(Item.FilterType, Item.CateNo);
        }

        private void OnProdItemClick(Prod.ProdEntityMeta Item)
        {
            AddProdItem(Item);
        }

        private ProdRoundType GetWeightRoundType()
        {
            // The configured integer is cast to ProdRoundType and stored on weighed lines.
            return (ProdRoundType)m_SyemOpera.GetConfigInt("SaleWeightRoundTyep");
        }

        public void AddProdItem(ProdMeta Item, double Qty = 1)
        {
            // Packs are always added with quantity 1, whatever Qty was passed.
            if (Item.IsPack)
            {
                AddPackItem(Item.ProdNo, 1);
            }
            else
            {
                if (Item.IsSpec)
                {
                    return;
                }

                // A new ProdMeta is built from Item's values, and the weigh fields below are set
                // on it rather than on Item.
                ProdMeta New = new ProdMeta(Item.GetValue());

                if (Item.IsWeigh)
                {
                    WeighQtyMeta Weigh = m_WeighWidget.GetWeigh(New);
                    // A null result from the weigh dialog adds nothing.
                    if (Weigh == null) return;
                    New.WeighQty = Weigh.Weigh;
                    New.WeighBox = Weigh.BoxList;
                    New.RoundType = GetWeightRoundType();
                    // For weighed products the measured weight replaces the Qty argument; a weight
                    // of 0.35 gives a line quantity of 0.35.
                    Qty = New.WeighQty;
                }

                if (!sys.IsNullOrEmpty(Item.ProdTast))
                {
                    TastSelectView TastView = new TastSelectView(Item);
                    // Cancelling the taste dialog adds nothing.
                    if (!TastView.ShowDialog(m_BaseView)) return;
                    ProdTastItemList TastList = TastView.GetProdTast();
                    m_DetailInter.AddProdItem(New, TastList, Qty);
                }
                else
                {
                    m_DetailInter.AddProdItem(New, Qty);
                }
            }
        }

        private void AddPackItem(string PackNo, double Qty = 1D)
        {
            PackInfoMeta PackInfo = m_PackOpera.FindPackInfo(PackNo);
            // An unknown pack number adds nothing.
            if (PackInfo == null) return;

            PackProdList ProdList = null;

            // For Configure packs the user picks the contents in a dialog; other packs load their
            // fixed product list.
            if (PackInfo.RangeType == PackRangeType.Configure)
            {
                PackSelectView PackView = new PackSelectView(PackInfo);
                if (!PackView.ShowDialog(m_BaseView)) return;
                ProdList = PackView.GetPackProd();
            }
            else
            {
                ProdList = m_PackOpera.GetPackProdList(PackNo);
            }

            // The taste dialog opens when the pack's products have tastes, and cancelling it stops
            // the pack from being added.
            if (m_PackOpera.IsExistTast(ProdList))
            {
                TastSelectView TastView = new TastSelectView(PackInfo, ProdList);
                if (!TastView.ShowDialog(m_BaseView)) return;
                ProdTastItemList TastList = TastView.GetProdTast();
            }

            m_DetailInter.AddPackItem(PackInfo, ProdList, Qty);
        }
    }
}
