/*
 * Shows a month calendar in an HTML popup and passes the clicked day's slot string to the caller's
 * callback. ShowPopup must run first, because it builds m_Entity from the given date, binds it and
 * opens a 335 by 335 popup. The previous-month and next-month buttons then replace m_Entity with
 * the adjacent month and rebind it, so the popup stays open while browsing.
 */
using System.Windows.Forms;
using System.Drawing;
using ModuBase;
using DevExpress.Utils.Html;

namespace TorteRia
{
    /// <summary>
    /// 日历弹出
    /// </summary>
    class CalendarPopup : PopupBase
    {
        public delegate void ClickCallEvent(string Date);
        private TouchHtmlPopup m_ViewFrom;
        private Control m_Owner;
        private ClickCallEvent m_ClickCall;
        /// <summary>
        /// Null until ShowPopup runs. The month handlers read it, so they rely on ShowPopup having
        /// been called first.
        /// </summary>
        private CalendarEntityMeta m_Entity;
        /// <summary>
        /// 日历弹出构造函数
        /// </summary>
        public CalendarPopup(Control Owner, ClickCallEvent Call)
        {
            m_Owner = Owner;
            m_ClickCall = Call;
            m_ViewFrom = new TouchHtmlPopup(this);
            m_ViewFrom.SetTemplate(GetType().Assembly, "Popup.CalendarPopup");
            m_ViewFrom.GetHtmlPopup().Event.AddClick("LastMonth", OnLastMonth);
            m_ViewFrom.GetHtmlPopup().Event.AddClick("NextMonth", OnNextMonth);
            m_ViewFrom.GetHtmlPopup().Event.AddClick("Day", OnDayClick);
        }
        /// <summary>
        /// 日期按钮点击
        /// </summary>
        private void OnDayClick(string ID, HtmlEventArgs Event)
        {
            // The slot text from the clicked day element goes to the callback unchanged, and then
            // the popup hides.
            m_ClickCall(Event.Slot);
            m_ViewFrom.HideView();
        }
        /// <summary>
        /// 上个月按钮点击
        /// </summary>
        private void OnLastMonth(string ID, HtmlEventArgs Event)
        {
            // LastMonth returns a new entity. It replaces the field and is rebound so the view
            // shows the new month.
            m_Entity = m_Entity.LastMonth();
            m_ViewFrom.GetHtmlPopup().BindData(m_Entity);
        }
        /// <summary>
        /// 下个月按钮点击
        /// </summary>
        private void OnNextMonth(string ID, HtmlEventArgs Event)
        {
            m_Entity = m_Entity.NextMonth();
            m_ViewFrom.GetHtmlPopup().BindData(m_Entity);
        }
        /// <summary>
        /// 显示日历弹出
        /// </summary>
        public void ShowPopup(string Date, HtmlEventArgs Event)
        {
            m_Entity = CalendarEntityMeta.NewEntity(sys._DateTime(Date));
            m_ViewFrom.GetHtmlPopup().BindData(m_Entity);
            // The 335 passed as height matches the popup size, so a popup placed above the anchor
            // is lifted by its full height.
            m_ViewFrom.ShowPopup(m_Owner, GetPopupPoint(Event, 335), new Size(335, 335));
        }
    }
}
