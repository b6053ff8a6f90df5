/*
 * Drives the sales screen's search box. Typing starts a delayed product search; Enter pays, adds a
 * product, or passes the code to SaleQuickWidget. The constructor only stores the interface.
 * InitData builds the search helper, popup and quick widget that the handlers wired by BindSearch
 * use, so it must run before BindSearch's events fire. Config picks one of two modes: Touch sends
 * text to the product selection panel, while Board shows a popup list driven by the arrow keys. On
 * Enter the tests run in order: empty box pays, then scale barcode, trace code, codes longer than
 * 10 characters, and finally a name search for the current mode.
 */
using System;
using System.Windows.Forms;
using ModuData;
using TorteRia;
using ModuBase;
using ModuClientControl;
using ModuViewBox;
using ModuViewBind;
using ModuControl;
using ModuHandleBase;
using ModuConfig;
using ModuHandleDict;
using ModuHandleBuy;
using ModuHandleDisc;
using System.Runtime.InteropServices.ComTypes;
using ModuClientView;

namespace CalreZa.Sale
{
    class SaleSearchWidget
    {
        /// <summary>
        /// 核心HTML
        /// </summary>
        private HtmlViewData m_HtmlView;

        private SyemOpera m_SyemOpera;

        /// **********************************
        /// 					输入加速查询
        /// **********************************

        private ProdSearchOpera m_ProdSearch;
        /// <summary>
        /// Gives the delayed change callback used by OnSearchChanged.
        /// </summary>
        private ControlEvent m_ControlEvent = new ControlEvent();

        private ISaleBuyData m_SaleInter;
        private IProdSelectData m_ProdInter;
        /// <summary>
        /// Defaults that InitData replaces from config. A config value that is neither 0 nor 1
        /// matches neither mode branch below, so typing and Enter name searches do nothing.
        /// </summary>
        private SearchTipMatch m_TipMatch = SearchTipMatch.Fuzzy;
        private SearchTipType m_TipType = SearchTipType.Board;
        private SaleQuickWidget m_QuickWidget;

        public SaleSearchWidget(ISaleBuyData Inter)
        {
            m_SaleInter = Inter;
        }

        public void InitData()
        {
            ConnectManag mConnect = m_SaleInter.GetBaseView().m_Connect;
            m_ProdSearch = new ProdSearchOpera(mConnect, Config.ShopNo, "Price");
            m_SyemOpera = new SyemOpera(mConnect);
            // The tip type comes from system config, while the match rule below comes from
            // per-shop config.
            m_TipType = (SearchTipType)m_SyemOpera.GetConfigInt("SaleSearchTipType");
            m_TipMatch = (SearchTipMatch)m_SyemOpera.GetShopConfigInt(Config.ShopNo, "SaleSearchTipMatch");
            // The popup shows ProdNo, ProdName and Price columns; OnProdPopupCreate hooks row
            // clicks when the list is created.
            m_ProdPopup = new TouchPopupListTip(new smap("ProdNo", "商品编号", "ProdName", "商品名称", "Price", "单价"), OnProdPopupCreate);
            m_ProdInter = m_SaleInter.GetProdSelect();
            // The quick widget shares the same sale interface and connection.
            m_QuickWidget = new SaleQuickWidget(m_SaleInter);
        }

        public void BindSearch(HtmlViewData HtmlView)
        {
            m_HtmlView = HtmlView;
            // IME is disabled on the search box so scanner and keyboard input arrive as typed
            // characters.
            HtmlView.Control.SetEdit("Search", new HtmlEditStyle
            {
                OnChanged = OnSearchChanged,
                OnKeyDown = OnSearchKeyDown,
                ImeDisable = true
            }
            );
            HtmlView.Event.AddClick("SearchClear", OnSearchClear);
        }

        private TouchPopupListTip m_ProdPopup;
        private void OnProdPopupCreate(String kay, ListViewData ListView)
        {
            ListView.SetCallRowClick(OnProdPopupClick);
        }

        private void OnSearchChanged(String Kay, String Value)
        {

            Control Edit = m_HtmlView.Control.FindControl("Search");
            // In Board mode an empty box hides the popup at once, with no delay.
            if (Value == "" && m_TipType == SearchTipType.Board)
            {
                m_ProdPopup.HideView(true);
                return;
            }
            if (m_TipType == SearchTipType.Touch)
            {
                // In Touch mode the first character waits 400 and later characters wait 100 before
                // the search runs: typing "a" waits 400, and "ab" waits 100.
                m_ControlEvent.TimeChanged(Edit, OnEditValueChanged, Value.Length == 1 ? 400 : 100, false);
            }
            else
            {
                m_ControlEvent.TimeChanged(Edit, OnEditValueChanged, 100, false);
            }
        }

        private void OnEditValueChanged(Control Edit)
        {
            //触摸查询
            if (m_TipType == SearchTipType.Touch)
            {
                //联想模糊查询[触摸输入]
                m_ProdInter.SearchProd(Edit.Text);
            }
            //下拉查询
            else if (m_TipType == SearchTipType.Board)
            {
                //联想模糊查询[话筒输入]
                if (Edit.Text == "")
                {
                    // The text is read again when the timer fires, so a box emptied meanwhile just
                    // hides the popup.
                    m_ProdPopup.HideView(true);
                }
                else
                {
                    if (!m_ProdPopup.IsPopupShow())
                    {
                        // The popup is opened under the edit box only if it is not already shown,
                        // and its rows are replaced on every search.
                        m_ProdPopup.ShowPopup(m_SaleInter.GetBaseView(), Edit, null, PopupView.Location.BottomLeft);
                    }
                    BaseMetaList<ProdMeta> ProdList = m_ProdSearch.SearchProdList(Edit.Text, ProdSearchType.品名检索, ProdSearchRange.允许模糊);
                    m_ProdPopup.SetData(ProdList.ToVmap());
                }
            }
        }

        private void OnProdPopupClick(smap Info)
        {
            // Looks the clicked row up again by ProdNo; if nothing is found the click is ignored.
            // Otherwise one unit is added, the popup is hidden and the box is cleared.
            ProdMeta Prod = m_ProdSearch.FindProdInfo(Info["ProdNo"], ProdSearchRange.允许模糊);
            if (Prod == null) return;
            m_ProdInter.AddProdItem(Prod, 1);
            m_ProdPopup.HideView(true);
            m_HtmlView.SetFieldValue("Search", "");
        }

        private void OnSearchKeyDown(String Kay, String Value, Keys KeyCode)
        {
            // Enter on an empty box starts payment and skips every search.
            if (KeyCode == Keys.Return && Value == "")
            {
                m_SaleInter.BuyPay();
                return;
            }
            if (KeyCode == Keys.Return)
            {
                //条码扫描[商称动态匹配]
                ProdMeta Prod = m_ProdSearch.CodeScaleProdInfo(Value);
                // A scale barcode adds the product with the weighed quantity decoded from the
                // code, not 1.
                if (Prod != null)
                {
                    m_ProdInter.AddProdItem(Prod, Prod.WeighQty);
                    m_HtmlView.SetFieldValue("Search", "");
                    return;
                }
            }
            if (KeyCode == Keys.Return)
            {
                //条码扫描[追溯码]
                if (m_ProdSearch.IsTrackCode(Value))
                {
                    // A trace code always ends handling here: a found product adds one unit, and a
                    // miss shows Err and keeps the text in the box.
                    string Err;
                    ProdMeta Prod = m_ProdSearch.FindTrackCode(Value, out Err);
                    if (Prod == null)
                    {
                        ToastView.Show(m_SaleInter.GetBaseView(), Err);
                    }
                    else
                    {
                        m_ProdInter.AddProdItem(Prod, 1);
                        m_HtmlView.SetFieldValue("Search", "");
                    }
                    return;
                }
            }
            
            //快速提货
            if (KeyCode == Keys.Return && Value.Length > 10)
            {
                // When QuickView returns false, the text falls through to the name search below.
                if (CodeQuickView(Value))
                {
                    m_HtmlView.SetFieldValue("Search", "");
                    return;
                }
            }

            //触摸查询
            if (m_TipType == SearchTipType.Touch)
            {
                // In Touch mode, keys other than Enter do nothing here; Enter adds the first fuzzy
                // name match.
                if (KeyCode != Keys.Return) return;
                ProdMeta Prod = m_ProdSearch.SearchProdInfo(Value, ProdSearchType.品名检索, ProdSearchRange.允许模糊);
                if (Prod != null)
                {
                    m_ProdInter.AddProdItem(Prod, 1);
                    m_HtmlView.SetFieldValue("Search", "");
                }
            }
            //下拉查询
            else if (m_TipType == SearchTipType.Board)
            {
                // With the popup hidden, Enter searches by name directly instead of using a
                // selected row.
                if (!m_ProdPopup.IsPopupShow())
                {
                    if (KeyCode == Keys.Return)
                    {
                        ProdMeta Prod = m_ProdSearch.SearchProdInfo(Value, ProdSearchType.品名检索, ProdSearchRange.允许模糊);
                        if (Prod == null) return;
                        m_ProdInter.AddProdItem(Prod, 1);
                        m_HtmlView.SetFieldValue("Search", "");
                    }
                }
                else
                {
                    // Up and Down move the popup selection while it is shown.
                    if (KeyCode == Keys.Up)
                    {
                        m_ProdPopup.MovePrev();
                    }
                    else if (KeyCode == Keys.Down)
                    {
                        m_ProdPopup.MoveNext();
                    }
                    else if (KeyCode == Keys.Return)
                    {
                        smap Prod = m_ProdPopup.GetSelect();
                        if (Prod != null)
                        {
                            // In Exact mode, row 0 is always accepted. A later row is refused when
                            // its ProdNo differs from the typed text and the list has more than
                            // one row. For example, typing "A01" with row 2 "B07" selected among 5
                            // rows returns and leaves the popup open.
                            if (m_TipMatch == SearchTipMatch.Exact && m_ProdPopup.GetSelectRow() > 0)
                            {
                                if (Prod["ProdNo"] != Value && m_ProdPopup.GetDataSize() > 1) return;
                            }
                            m_ProdInter.AddProdItem(m_ProdSearch.FindProdInfo(Prod["ProdNo"], ProdSearchRange.允许模糊), 1);
                            m_HtmlView.SetFieldValue("Search", "");
                        }
                        // The popup closes after Enter even when no row was selected.
                        m_ProdPopup.HideView(true);
                    }
                }
            }
        }

        private void OnSearchClear(string ID, HtmlEventArgs Event)
        {
            m_HtmlView.SetFieldValue("Search", "");
        }

        private bool CodeQuickView(string Code)
        {
            return m_QuickWidget.QuickView(Code);
        }

        /// <summary>
        /// Values are the integers stored in the SaleSearchTipMatch shop config.
        /// </summary>
        private enum SearchTipMatch
        {
            /// <summary>
            /// 符合选择后停止回车
            /// </summary>
            Fuzzy = 0,
            /// <summary>
            /// 严格匹配输入
            /// </summary>
            Exact = 1,
        }

        /// <summary>
        /// Values are the integers stored in the SaleSearchTipType config.
        /// </summary>
        private enum SearchTipType
        {
            /// <summary>
            /// 话筒
            /// </summary>
            Board = 0,
            /// <summary>
            /// 触摸
            /// </summary>
            Touch = 1,
        }
    }
}
