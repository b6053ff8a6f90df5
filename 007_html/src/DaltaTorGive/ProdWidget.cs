/*
 * Shows the product tab as a list bound to a ProdHandle built from the dialog's plans; clicks on a
 * row, plus or minus ask the handle to change quantities and redraw the list only when the handle
 * reports a change.
 */
using ModuBase;
using TorteRia;
using ModuViewBind;
using ModuHandleGive;
namespace DaltaTorGive
{
    class ProdWidget
    {
        ProdHandle m_Handle;
        IGiveWidgetData m_Inter;
        public ProdWidget(IGiveWidgetData Inter)
        {
            m_Inter = Inter;
            m_Handle = new ProdHandle(Inter.GetConnect(), Inter.GetGivePlan());
        }
        public smap GetNavTab()
        {
            // An empty map tells InitBind to skip the product tab and pane.
            if (m_Handle.GetViewData().size() == 0) return new smap();
            return new smap("ProdView", "商品选择");
        }
        public ViewBind GetViewBind()
        {
            ViewBind ret = new ViewBind("", "ProdView");
            ret.AddField(new ViewStyle() { FillHeight = true, Margin = 0 }, new FieldHtmlList("ProdList", OnProdListCreate));
            return ret;
        }
        public void OnProdListCreate(string kay, HtmlListData HtmlView)
        {
            HtmlView.Event.AddClick("ProdItem", OnProdItem);
            // Both the Add and Plus buttons raise the quantity through the same handler.
            HtmlView.Event.AddClick("Add", OnAddQty);
            HtmlView.Event.AddClick("Plus", OnAddQty);
            HtmlView.Event.AddClick("Sub", OnSubQty);
            HtmlView.BindData(m_Handle.GetViewData());
        }
        public void UpViewData()
        {
            HtmlListData HtmlView = m_Inter.GetViewFrom().GetHtmlList("ProdList");
            HtmlView.RefreshData();
        }
        public IGiveHandleData GetHandle()
        {
            return m_Handle;
        }
        void OnProdItem(string ID, HtmlEventArgs Event)
        {
            // The handle returns false when nothing changed, so the redraw is skipped.
            if (!m_Handle.SwitchQty(Event.Meta as ProdEntityMeta, Event.Slot)) return;
            UpViewData();
        }
        void OnAddQty(string ID, HtmlEventArgs Event)
        {
            if (!m_Handle.AddQty(Event.Meta as ProdEntityMeta, Event.Slot)) return;
            UpViewData();
        }
        void OnSubQty(string ID, HtmlEventArgs Event)
        {
            if (!m_Handle.SubQty(Event.Meta as ProdEntityMeta, Event.Slot)) return;
            UpViewData();
        }
    }
}
