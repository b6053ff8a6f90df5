/*
 * Shows a month calendar in an HTML popup and reports the picked day to a callback supplied by the
 * caller. The constructor wires three click handlers. ShowPopup builds the month entity from a
 * date string, binds it and opens a 335 by 335 popup on the owner. The month arrows replace
 * m_Entity and rebind it, so ShowPopup must run before either arrow handler, because both read
 * m_Entity. Picking a day passes the clicked slot to the callback and then hides the popup.
 */
using ModuBase;
using TorteRia;
using System.Drawing;
using System.Windows.Forms;

namespace NorleZo
{
    /// <summary>
    /// 日历弹窗
    /// </summary>
    class CalendarPopup
    {
        public delegate void ClickCallEvent(string Date);
        private TouchHtmlPopup m_ViewFrom;
        private Control m_Owner;
        private ClickCallEvent m_ClickCall;
        private CalendarEntityMeta m_Entity;
        public CalendarPopup(Control Owner, ClickCallEvent Call)
        {
            m_Owner = Owner;
            m_ClickCall = Call;
            m_ViewFrom = new TouchHtmlPopup(this);
            m_ViewFrom.GetHtmlPopup().Event.AddClick("LastMonth", OnLastMonth);
            m_ViewFrom.GetHtmlPopup().Event.AddClick("NextMonth", OnNextMonth);
            m_ViewFrom.GetHtmlPopup().Event.AddClick("Day", OnDayClick);
        }

        private void OnDayClick(string ID, HtmlEventArgs Event)
        {
            // The callback runs before the popup hides, so it sees the popup still open.
            m_ClickCall(Event.Slot);
            m_ViewFrom.HideView(true);
        }

        private void OnLastMonth(string ID, HtmlEventArgs Event)
        {
            // LastMonth returns a new entity that replaces the held one; rebinding redraws the
            // grid from it.
            m_Entity = m_Entity.LastMonth();
            m_ViewFrom.GetHtmlPopup().BindData(m_Entity);
        }

        private void OnNextMonth(string ID, HtmlEventArgs Event)
        {
            m_Entity = m_Entity.NextMonth();
            m_ViewFrom.GetHtmlPopup().BindData(m_Entity);
        }

        /// <summary>
        /// 显示信息
        /// </summary>
        public void ShowPopup(string Date, Point Location)
        {
            m_Entity = CalendarEntityMeta.NewEntity(sys._DateTime(Date));
            m_ViewFrom.GetHtmlPopup().BindData(m_Entity);
            m_ViewFrom.ShowPopup(m_Owner, Location, new Size(335, 335));
        }
    }
}
