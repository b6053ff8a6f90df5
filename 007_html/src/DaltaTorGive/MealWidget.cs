/*
 * Shows the meal-combo tab as a list bound to a MealHandle built from the dialog's plans, toggling
 * an item's check on click and then refreshing the list.
 */
using ModuBase;
using TorteRia;
using ModuViewBind;
using ModuHandleGive;
namespace DaltaTorGive
{
    class MealWidget
    {
        MealHandle m_Handle;
        IGiveWidgetData m_Inter;
        public MealWidget(IGiveWidgetData Inter)
        {
            m_Inter = Inter;
            m_Handle = new MealHandle(Inter.GetConnect(), Inter.GetGivePlan());
        }
        public smap GetNavTab()
        {
            // An empty map tells InitBind to add no tab or pane for meals.
            if (m_Handle.GetViewData().size() == 0) return new smap();
            return new smap("MealView", "组合商品");
        }
        public ViewBind GetViewBind()
        {
            ViewBind ret = new ViewBind("", "MealView");
            ret.AddField(new ViewStyle() { FillHeight = true, Margin = 0 }, new FieldHtmlList("MealList", OnMealListCreate));
            return ret;
        }
        public IGiveHandleData GetHandle()
        {
            return m_Handle;
        }
        /// <summary>
        /// Runs when the list field is created; the click handler is registered before the handle's
        /// data is bound.
        /// </summary>
        public void OnMealListCreate(string kay, HtmlListData HtmlView)
        {
            HtmlView.Event.AddClick("MealItem", OnMealItem);
            HtmlView.BindData(m_Handle.GetViewData());
        }
        public void UpViewData()
        {
            HtmlListData HtmlView = m_Inter.GetViewFrom().GetHtmlList("MealList");  
            HtmlView.RefreshData();
        }
        void OnMealItem(string ID, HtmlEventArgs Event)
        {
            // The clicked row's meta and slot go to the handle, and the list is refreshed
            // afterwards to show the new check state.
            m_Handle.SwitchCheck(Event.Meta as MealEntityMeta, Event.Slot);
            UpViewData();
        }
    }
}
