/*
 * Opens popup editors over an HtmlContentControl: calendar, time, combo, select, tree, tile,
 * checked and list. Each Show method builds one popup bound to the view and passes the current
 * value or option data, with the triggering event, to ShowPopup. The chosen string comes back
 * through the caller's delegate.
 */
using DevExpress.XtraEditors;
using ModuBase;
using System.Windows.Forms;

namespace TorteRia.Extend
{
    public class HtmlViewPopup
    {
        private HtmlContentControl m_HtmlView;
        public HtmlViewPopup(HtmlContentControl View)
        {
            m_HtmlView = View;
        }

        /// <summary>
        /// Receives the event that opened the popup together with the chosen value as a string, so
        /// one handler can tell which element to update.
        /// </summary>
        public delegate void DelegateChangedEvent(HtmlEventArgs Event,string Value);
        public void ShowDate(HtmlEventArgs Event, string Date,DelegateChangedEvent Changed)
        {
            // The lambda captures Event, so the popup only has to report a string while the caller
            // still receives the originating event.
            CalendarPopup Form = new CalendarPopup(m_HtmlView, (string TimeStr) =>
           {
               Changed(Event, TimeStr);
           });
            Form.ShowPopup(Date, Event);
        }

        public void ShowTime(HtmlEventArgs Event, string Time,DelegateChangedEvent Changed)
        {
            TimePopup Form = new TimePopup(m_HtmlView, (string TimeStr) =>
            {
                Changed(Event, TimeStr);
            });
            Form.ShowPopup(Time, Event);
        }

        public void ShowComboBox(HtmlEventArgs Event, smap Data, DelegateChangedEvent Changed)
        {
            ComboPopup Form = new ComboPopup(m_HtmlView, (string ValueStr) =>
            {
                Changed(Event, ValueStr);
            });
            Form.ShowPopup(Data, Event);
        }

        public void ShowSelect(HtmlEventArgs Event, smap Data, DelegateChangedEvent Changed)
        {
            SelectPopup Form = new SelectPopup(m_HtmlView, (string ValueStr) =>
            {
                Changed(Event, ValueStr);
            });
            Form.ShowPopup(Data, Event);
        }

        public void ShowTreeSelect(HtmlEventArgs Event, TreeSelectParam Param,DelegateChangedEvent Changed)
        {
            TreeSelectPopup Form = new TreeSelectPopup(m_HtmlView, (string ValueStr) =>
            {
                Changed(Event, ValueStr);
            });
            Form.ShowPopup(Param, Event);
        }

        public void ShowTileSelect(HtmlEventArgs Event, TreeSelectParam Param, DelegateChangedEvent Changed)
        {
            TileSelectPopup Form = new TileSelectPopup(m_HtmlView, (string ValueStr) =>
            {
                Changed(Event, ValueStr);
            });
            Form.ShowPopup(Param, Event);
        }

        public void ShowChecked(HtmlEventArgs Event, smap Data, DelegateChangedEvent Changed)
        {
            CheckedPopup Form = new CheckedPopup(m_HtmlView, (string ValueStr) =>
            {
                Changed(Event, ValueStr);
            });
            Form.ShowPopup(Data,Event);
        }

        /// <summary>
        /// Primary, the Column map and the Data rows go to the list popup unchanged, and the chosen
        /// value comes back as a string.
        /// </summary>
        public void ShowList(HtmlEventArgs Event, string Primary, smap Column, vmap Data, DelegateChangedEvent Changed)
        {
            ListPopup Form = new ListPopup(m_HtmlView, (string ValueStr) =>
            {
                Changed(Event, ValueStr);
            });
            Form.ShowPopup(Primary,Column,Data,Event);
        }
    }
}
