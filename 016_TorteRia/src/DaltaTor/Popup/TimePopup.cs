/*
 * Popup for picking a time of day. ShowPopup parses the given string into a TimeEntityMeta, binds
 * it to the HTML template and opens a 405 by 405 popup. The "Hour", "Minute" and "Second" clicks
 * choose which unit the grid edits. An "Item" click sets that unit, reports the new time and
 * redraws, and the popup stays open.
 */
using ModuBase;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorteRia
{
    internal class TimePopup : PopupBase
    {
        private TouchHtmlPopup m_ViewFrom;
        private Control m_Owner;
        private ClickCallEvent m_ClickCall;
        private TimeEntityMeta m_Entity;

        public delegate void ClickCallEvent(string Time);

        public TimePopup(Control Owner, ClickCallEvent Call)
        {
            m_Owner = Owner;
            m_ClickCall = Call;

            m_ViewFrom = new TouchHtmlPopup(this);
            m_ViewFrom.SetTemplate(GetType().Assembly, "Popup.TimePopup");
            // Each click ID is tied to a handler on the template's event source. The handlers read
            // m_Entity, which exists only once ShowPopup has run.
            m_ViewFrom.GetHtmlPopup().Event.AddClick("Hour", OnHour);
            m_ViewFrom.GetHtmlPopup().Event.AddClick("Minute", OnMinute);
            m_ViewFrom.GetHtmlPopup().Event.AddClick("Second", OnSecond);
            m_ViewFrom.GetHtmlPopup().Event.AddClick("Item", OnItem);
        }

        private void OnItem(string ID, HtmlEventArgs Event)
        {
            // Event.Slot carries the clicked cell's number. Each pick is sent to the caller at
            // once as a "HH:mm:ss" string, so the caller sees every change, not only the last one.
            m_Entity.SetTimeValue(Event.Slot.ToInt());
            m_ClickCall(m_Entity.Time.ToString("HH:mm:ss"));
            m_ViewFrom.GetHtmlPopup().BindData(m_Entity);
        }

        private void OnHour(string ID, HtmlEventArgs Event)
        {
            // Rebinding lets the template pick up the changed IsHour, IsMinute and IsSecond flags.
            m_Entity.Type = TimeEntityMeta.EditType.Hour;
            m_ViewFrom.GetHtmlPopup().BindData(m_Entity);
        }

        private void OnMinute(string ID, HtmlEventArgs Event)
        {
            m_Entity.Type = TimeEntityMeta.EditType.Minute;
            m_ViewFrom.GetHtmlPopup().BindData(m_Entity);
        }

        private void OnSecond(string ID, HtmlEventArgs Event)
        {
            m_Entity.Type = TimeEntityMeta.EditType.Second;
            m_ViewFrom.GetHtmlPopup().BindData(m_Entity);
        }

        public void ShowPopup(String Time, HtmlEventArgs Event)
        {
            m_Entity = TimeEntityMeta.NewEntity(sys._DateTime(Time));
            m_ViewFrom.GetHtmlPopup().BindData(m_Entity);
            m_ViewFrom.ShowPopup(m_Owner, GetPopupPoint(Event, 405), new Size(405, 405));
        }
    }
}
