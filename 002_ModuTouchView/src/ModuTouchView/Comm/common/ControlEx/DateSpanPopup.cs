/*
 * Lets the user edit a start and end date in a modal 800 by 600 dialog. ShowDialog seeds the
 * shared entity, builds the layout through InitBind and returns the dialog result. SpanView shows
 * both dates and which one has focus. QuickView sets a range that ends on the current day, and
 * CalendarView writes a clicked day into whichever date IsFocusEnd selects. Each change refreshes
 * SpanView from the same entity, and GetStartTime and GetEndTime read it once the dialog closes.
 */
using ModuBase;
using ModuViewBind;
using TorteRia;
using System.Drawing;
using System.Windows.Forms;

namespace NorleZo
{
    /// <summary>
    /// 日期区间弹窗
    /// </summary>
    class DateSpanPopup
    {
        private Control m_Owner;
        private TouchHtmlBox m_ViewFrom;
        private CalendarHandle m_Handle;

        #region ==Model==
        private class SpanEntityMeta : BaseMeta
        {
            public string StartTime { get; set; }
            public string EndTime { get; set; }
            /// <summary>
            /// True sends calendar picks to EndTime and false sends them to StartTime; it starts
            /// false, so the first pick sets the start.
            /// </summary>
            public bool IsFocusEnd { get; set; }
        }
        #endregion

        private SpanEntityMeta m_Entity;
        public DateSpanPopup(Control Owner)
        {
            m_Owner = Owner;
            m_Handle = new CalendarHandle();
            m_Entity = new SpanEntityMeta();
        }

        public string GetStartTime()
        {
            return m_Entity.StartTime;
        }
        public string GetEndTime()
        {
            return m_Entity.EndTime;
        }

        /// <summary>
        /// 初始化Bind
        /// </summary>
        private void InitBind()
        {
            // A new box is built on each call, so each ShowDialog lays the views out again.
            m_ViewFrom = new TouchHtmlBox(this);
            ViewBind tBindView = new ViewBind();
            // The first row is 100 high and holds SpanView; the second row fills the remaining
            // height and holds QuickView and CalendarView.
            tBindView.AddField(new ViewStyle(100) { Margin = 0 }, new FieldHtmlView("SpanView", OnSpanViewCreate));
            tBindView.AddField(new ViewStyle("160,100%") { Margin = 0, FillHeight = true }, new FieldHtmlView("QuickView", OnQuickViewCreate)
                , new FieldHtmlView("CalendarView", OnCalendarViewCreate)
                );
            m_ViewFrom.SetPaneView(tBindView);
        }

        public void OnSpanViewCreate(string kay, HtmlViewData HtmlView)
        {
            HtmlView.SetTemplate(GetType().Assembly, "DateSpan.SpanView");
            HtmlView.Event.AddClick("StartTime", OnStartTime);
            HtmlView.Event.AddClick("EndTime", OnEndTime);
            // Binding the shared entity lets RefreshData show later changes without rebinding.
            HtmlView.BindData(m_Entity);
        }
        private void OnStartTime(string ID, HtmlEventArgs Event)
        {
            m_Entity.IsFocusEnd = false;
            m_ViewFrom.GetHtmlView("SpanView").RefreshData();
        }
        private void OnEndTime(string ID, HtmlEventArgs Event)
        {
            m_Entity.IsFocusEnd = true;
            m_ViewFrom.GetHtmlView("SpanView").RefreshData();
        }

        private void OnQuickViewCreate(string kay, HtmlViewData HtmlView)
        {
            HtmlView.SetTemplate(GetType().Assembly, "DateSpan.QuickView");
            HtmlView.Event.AddClick("QuickDay", OnQuickDay);
        }
        private void OnQuickDay(string ID, HtmlEventArgs Event)
        {
            // The slot is read as a day count n and the start gets GetDay(1 - n); for slot "7" the
            // offset is 1 - 7 = -6, and the end is GetDay() with no offset.
            m_Entity.StartTime = sys.GetDay(1 - Event.Slot.ToInt());
            m_Entity.EndTime = sys.GetDay();
            m_ViewFrom.GetHtmlView("SpanView").RefreshData();
        }
        public void OnCalendarViewCreate(string kay, HtmlViewData HtmlView)
        {
            HtmlView.SetTemplate(GetType().Assembly, "DateSpan.CalendarView");
            m_Handle.InitHtml(HtmlView);
            HtmlView.Event.AddExtendEvent(OnCalendarDay);
        }
        private void OnCalendarDay(string ID, HtmlEventArgs Event)
        {
            // Every extended event of the calendar view arrives here, and only those with ID "Day"
            // change a date.
            if (ID != "Day") return;
            if (m_Entity.IsFocusEnd) m_Entity.EndTime = Event.Slot;
            else m_Entity.StartTime = Event.Slot;
            m_ViewFrom.GetHtmlView("SpanView").RefreshData();
        }

        /// <summary>
        /// 显示信息
        /// </summary>
        public bool ShowDialog(string StartTime, string EndTime)
        {
            // The dates are set before InitBind, so SpanView shows them when its creation callback
            // binds the entity.
            m_Entity.StartTime = StartTime;
            m_Entity.EndTime = EndTime;
            InitBind();
            return m_ViewFrom.ShowDialog(m_Owner, new Size(800, 600), "日期范围");
        }
    }
}
