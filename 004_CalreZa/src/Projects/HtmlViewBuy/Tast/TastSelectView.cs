/*
 * Lets the user choose tastes, either for one product or for each product of a pack, in a
 * bottom-anchored box. The constructor chosen sets the mode, and later steps test m_PackProd to
 * tell them apart: pack mode adds a tab strip to switch between the pack's products.
 * Tast.TaskProdHandle holds all state; clicks update it and the matching panes refresh. Confirm
 * hides the box only after the handle's required-taste check passes, and the caller then reads the
 * result through GetProdTast.
 */
using ModuBase;
using ModuData;
using ModuHandleBase;
using TorteRia;
using ModuViewBind;
using ModuControl;
using ModuViewBox;
using DalsaRio;

namespace CalreZa
{
    class TastSelectView : BaseHtmlView
    {
        TouchHtmlBox m_ViewFrom;
        /// <summary>
        /// Set only by the single-product constructor; null in pack mode.
        /// </summary>
        ProdMeta m_ProdItem;
        PackInfoMeta m_PackInfo;
        /// <summary>
        /// Set only by the pack constructor; a non-null value is what selects pack mode in InitData
        /// and InitBind.
        /// </summary>
        PackProdList m_PackProd;
        Tast.TaskProdHandle m_TaskHandle;

        public TastSelectView(ProdMeta ProdItem)
        {
            m_ProdItem = ProdItem;
        }

        public TastSelectView(PackInfoMeta PackInfo, PackProdList PackProd)
        {
            m_PackInfo = PackInfo;
            m_PackProd = PackProd;
        }

        public override void InitControl()
        {
            // In pack mode m_ProdItem is null, so the title falls back to the fixed label.
            string text = m_ProdItem != null? m_ProdItem.ProdName : "口味选择";
            m_ViewFrom = new TouchHtmlBox(this, text);
            m_ViewFrom.SetStyle(HtmlDialogStyle.Bottom);
            InitData();
            InitBind();
            SetFromSize(860, 640);
            AddViewFrom(m_ViewFrom);
        }
        //数据初始化
        public void InitData()
        {
            m_TaskHandle = new Tast.TaskProdHandle(m_Connect);
            // Pack mode initialises the handle with the pack and its products, single mode with
            // the one product.
            if (m_PackProd != null)
            {
                m_TaskHandle.InitData(m_PackInfo, m_PackProd);
            }
            else
            {
                m_TaskHandle.InitData(m_ProdItem);
            }
        }
        //界面初始化
        private void InitBind()
        {
            ViewBind Pane = new ViewBind();
            if (m_PackProd != null)
            {
                // The 50-high tab strip exists only in pack mode, so ProdTab can be looked up only
                // when m_PackProd is set.
                Pane.AddField(new ViewStyle(50) { Margin = 0 }, new FieldHtmlView("ProdTab", OnProdTabCreate));
            }
            // The taste list fills the space left between the optional tab strip and the 70-high
            // total bar.
            Pane.AddField(new ViewStyle() { FillHeight = true, Margin = 0 }, new FieldHtmlList("TastList", OnTastListCreate));
            Pane.AddField(new ViewStyle(70) { Margin = 0 }, new FieldHtmlView("TastTotal", OnTotalCreate));
            m_ViewFrom.SetPaneView(Pane);
        }

        //标签页初始化
        private void OnProdTabCreate(string kay, HtmlViewData HtmlView)
        {
            HtmlView.BindData(m_TaskHandle.GetTabData());
            HtmlView.Event.AddClick("NavItem", OnTabItem);
        }
        //标签页点击
        private void OnTabItem(string ID, HtmlEventArgs Event)
        {
            // Switching product changes which taste data the handle returns, so the list is bound
            // again before its refresh, not only refreshed.
            m_TaskHandle.SwitchProd(Event.Slot);
            m_ViewFrom.GetHtmlView("ProdTab").RefreshData();
            m_ViewFrom.GetHtmlList("TastList").BindData(m_TaskHandle.GetViewData());
            m_ViewFrom.GetHtmlList("TastList").RefreshData();
        }

        //菜品列表创建
        private void OnTastListCreate(string kay, HtmlListData HtmlList)
        {
            HtmlList.Event.AddClick("TastItem", OnTastItem);
            HtmlList.BindData(m_TaskHandle.GetViewData());
            HtmlList.RefreshData();
        }
        //菜品列表点击
        private void OnTastItem(string ID, HtmlEventArgs Event)
        {
            // The taste number and the row slot are both needed to identify the clicked taste.
            m_TaskHandle.SwitchTast(Event.Info["TastNo"], Event.Slot);
            m_ViewFrom.GetHtmlList("TastList").RefreshData();
            // The total bar is refreshed too, because it shows data that follows the current taste
            // choice.
            m_ViewFrom.GetHtmlView("TastTotal").RefreshData();
        }
        //总体点击
        private void OnTotalCreate(string kay, HtmlViewData HtmlView)
        {
            HtmlView.Event.AddClick("Confirm", OnConfirm);
            HtmlView.BindData(m_TaskHandle.GetTotalData());
        }
        //确定
        private void OnConfirm(string ID, HtmlEventArgs Event)
        {
            //口味必选
            if (!m_TaskHandle.VerifTast(out string verif))
            {
                ToastView.Show(this, verif);return;
            }
            // Hides the view with true only after the check passes; a failed check leaves the box
            // open with a toast.
            HideView(true);
        }

        //接收口味数据
        public ProdTastItemList GetProdTast()
        {
            // Reads the handle's current selection, so this is meant to be called after a
            // confirmed close.
            return m_TaskHandle.GetSelectTast().GetTastList();
        }
    }
}
