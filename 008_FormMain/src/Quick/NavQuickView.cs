/*
 * Shows a 450 by 630 quick-access flyout rendered as HTML, whose clicks on the NavItem, Button,
 * KPI, More and Close elements are routed to handlers. The tabs rebind the view to button, KPI or
 * warning data from NavQuickHandle, which is built from the base connection and ManageView's
 * function verifier. Clicking a button opens the matching page through ManageView and closes the
 * flyout.
 */
using ModuClientView;
using ModuHandleBase;
using ModuConfig;
using ModuBase;
using ModuData;
using ModuViewBox;
using TorteRia;
using ModuViewBind;
using ModuClientViewRare;
using ModuClientViewSyem;
using ModuClientViewChie;
using ModuClientViewMove;
using ModuClientViewStat;
using ModuClientViewNeed;
using DaltaTorMain.Quick;
using DalsaRio;

namespace DaltaTorMain
{
    class NavQuickView : BaseHtmlView
    {
        private TouchHtmlView m_ViewFrom;
        private NavQuickHandle m_QuickHandle;

        private ManageView m_Manage;

        public NavQuickView(ManageView Manage)
        {
            m_Manage = Manage;
        }

        public override void InitControl()
        {
            // The view must exist before InitBind, which registers its click events and binds the
            // button data that is shown first.
            m_ViewFrom = new TouchHtmlView(this);
            InitBind();
            SetFromSize(450, 630);

            AddViewFrom(m_ViewFrom);
        }

        private void InitBind()
        {
            m_QuickHandle = new NavQuickHandle(m_Connect, m_Manage.GetFunVerif());

            HtmlViewData NavView = m_ViewFrom.GetHtmlView();
            NavView.Event.AddClick("NavItem", OnNavItem);
            NavView.Event.AddClick("Button", OnButton);
            NavView.Event.AddClick("KPI", OnKPI);
            NavView.Event.AddClick("More", OnMore);
            NavView.Event.AddClick("Close", OnClose);

            m_ViewFrom.BindData(m_QuickHandle.GetButtonEntity());
        }

        private void OnNavItem(string ID, HtmlEventArgs Event)
        {
            // A slot that matches none of the three tabs leaves the current data bound.
            if (Event.Slot == "Button") m_ViewFrom.BindData(m_QuickHandle.GetButtonEntity());
            if (Event.Slot == "KPI") m_ViewFrom.BindData(m_QuickHandle.GetKPIEntity());
            if (Event.Slot == "Warn") m_ViewFrom.BindData(m_QuickHandle.GetWarnEntity());
        }


        private smap GetBundle(string Kay)
        {
            // Only MoveOrderNew receives a bundle, taken from the ProdList data of the currently
            // active page; every other key gets null, and no bundle is set.
            if (Kay == "MoveOrderNew")
            {
                return m_Manage.GetActivityView().GetDynamBundle("ProdList");
            }
            return null;
        }


        private void OnButton(string ID, HtmlEventArgs Event)
        {
            // The clicked slot is the page key; if no page matches it, the flyout stays open and
            // nothing happens.
            BaseView View = m_Manage.FindPage(Event.Slot);
            if (View == null) return;



            smap Bundle = GetBundle(Event.Slot);
            if(Bundle != null) View.SetBundle(Bundle);


            m_Manage.AddPage(View);
            HideView();

        }

        private void OnKPI(string ID, HtmlEventArgs Event)
        {

        }

        private void OnMore(string ID, HtmlEventArgs Event)
        {

            // The using block disposes the object returned by NewFlyoutShow once the dialog
            // closes, whether it was confirmed or cancelled.
            using (m_ViewFrom.NewFlyoutShow())
            {
                GroupCheckedBox CheckedBox = new GroupCheckedBox(m_QuickHandle.GetButtonChecked());
                if (!CheckedBox.ShowDialog(this, "快捷设置")) return;

            }


        }

        private void OnClose(string ID, HtmlEventArgs Event)
        {
            HideView();
        }





    }
}
