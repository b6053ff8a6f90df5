/*
 * Drives the other-gifts tab: a view bound to an OtherHandle beside the card widget, plus the card
 * and mobile needs the dialog checks on confirm. UpVirtTicket resolves a mobile number, from the
 * card or by prompting, and passes it to the handle.
 */
using ModuBase;
using TorteRia;
using ModuViewBind;
using ModuHandleGive;
using ModuHandleCard;
using DalsaRio;
namespace DaltaTorGive
{
    class OtherWidget
    {
        OtherHandle m_Handle;
        IGiveWidgetData m_Inter;
        public OtherWidget(IGiveWidgetData Inter)
        {
            m_Inter = Inter;
            m_Handle = new OtherHandle(Inter.GetConnect(), Inter.GetGivePlan());
        }
        public smap GetNavTab()
        {
            // No tab is shown when the handle has no items.
            if (m_Handle.GetViewData().ItemList.size() == 0) return new smap();
            return new smap("OtherView", "赠送");
        }
        public ViewBind GetViewBind(FieldBind CardView)
        {
            ViewBind ret = new ViewBind("", "OtherView");
            // Two fields share the pane: the list takes the remaining width and the card view sits
            // beside it at width 345.
            ret.AddField(new ViewStyle("100%,345") { FillHeight = true, Margin = 0 },
                new FieldHtmlView("OtherList", OnOtherListCreate), CardView);
            return ret;
        }
        public bool IsWantCard()
        {
            return m_Handle.IsWantCard();
        }
        /// <summary>
        /// The mobile comes from the card when it has one; otherwise the user is prompted only if
        /// the handle wants a mobile. Cancelling the prompt returns false so the confirm stops;
        /// with no card and no mobile needed, the handle is called with an empty mobile.
        /// </summary>
        public bool UpVirtTicket(CardInfoMeta CardInfo)
        {
            string mobile = "";
            if (CardInfo!= null && !sys.IsNullOrEmpty(CardInfo.Mobile))
            {
                mobile = CardInfo.Mobile;
            }
            if (sys.IsNullOrEmpty(mobile) && m_Handle.IsWantMobile())
            { 
                TextInputBox TebBox = new TextInputBox("手机号");
                if (!TebBox.ShowDialog(m_Inter.GetHtmlView())) return false;
                mobile = TebBox.GetInput();
            }
            m_Handle.UpVirtTicket(CardInfo, mobile);
            return true;

        }   
        public IGiveHandleData GetHandle()
        {
            return m_Handle;
        }
        public void OnOtherListCreate(string kay, HtmlViewData HtmlView)
        {
            HtmlView.BindData(m_Handle.GetViewData());
        }
        public void UpViewData()
        {
            HtmlViewData HtmlView = m_Inter.GetViewFrom().GetHtmlView("OtherList");
            HtmlView.RefreshData();
        }
    }
}
