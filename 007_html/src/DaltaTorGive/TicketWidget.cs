/*
 * Drives the ticket tab: clicking an item or its add button opens an input box whose verification
 * first checks the exclusion list and then the handle's VerifAdd, and an accepted number is stored
 * on the clicked item; delete clears it, and both actions redraw the list.
 */
using ModuBase;
using TorteRia;
using ModuViewBind;
using DalsaRio;
using ModuHandleGive;
namespace DaltaTorGive
{
    class TicketWidget
    {
        TicketHandle m_Handle;
        IGiveWidgetData m_Inter;
        vstring m_TicketExclude;
        public TicketWidget(IGiveWidgetData Inter, vstring TicketExclude)
        {
            m_Inter = Inter;
            m_TicketExclude = TicketExclude;
            m_Handle = new TicketHandle(Inter.GetConnect(), Inter.GetGivePlan());
        }
        public smap GetNavTab()
        {
            // No tab when no plan has a matching ticket range.
            if (m_Handle.GetViewData().ItemList.size() == 0) return new smap();
            return new smap("TicketView", "券录入");
        }
        public ViewBind GetViewBind()
        {
            ViewBind ret = new ViewBind("", "TicketView");

            ret.AddField(new ViewStyle() { FillHeight = true, Margin = 0 },
                new FieldHtmlView("TicketList", OnTicketListCreate));
            return ret;
        }
        public IGiveHandleData GetHandle()
        {
            return m_Handle;
        }
        public void OnTicketListCreate(string kay, HtmlViewData HtmlView)
        {
            HtmlView.Event.AddClick("TicketItem", OnAddTicket);
            HtmlView.Event.AddClick("Add", OnAddTicket);
            HtmlView.Event.AddClick("Del", OnDelTicket);
            HtmlView.BindData(m_Handle.GetViewData());
        }
        public void UpViewData()
        {
            HtmlViewData HtmlView = m_Inter.GetViewFrom().GetHtmlView("TicketList");
            HtmlView.RefreshData();
        }
        /// <summary>
        /// Verification callback for the input box; Tag is the slot passed to SetVerif and serves
        /// as the item SID.
        /// </summary>
        bool OnVerifTicket(string Input, object Tag, out string Err)
        {
            // Excluded numbers are rejected before any ticket lookup.
            if (m_TicketExclude != null && m_TicketExclude.FindKay(Input) >= 0)
            {
                Err = "券 "+ Input +" 不允许赠送";
                return false;
            }
            if (!m_Handle.VerifAdd(Tag.ToString(), Input, out Err)) return false;             
            return true;
        }
        /// <summary>
        /// The item row and the add button both open this entry box; the number is used only when
        /// ShowDialog returns true.
        /// </summary>
        void OnAddTicket(string ID, HtmlEventArgs Event)
        {
            TextInputBox Edit = new TextInputBox("券录入");
            Edit.SetVerif(OnVerifTicket, Event.Slot);
            if (!Edit.ShowDialog(m_Inter.GetHtmlView())) return;
            string Ticketno = Edit.GetInput();
            // The click slot identifies the item that receives the ticket.
            this.m_Handle.AddTicket(Event.Slot, Ticketno);

            UpViewData();
        }
        void OnDelTicket(string ID, HtmlEventArgs Event) 
        {
            this.m_Handle.DelTicket(Event.Slot);

            UpViewData();
        }
    }
}
