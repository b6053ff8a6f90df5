/*
 * Drives the calendar HTML view: it keeps the current month entity, binds it to the view, and
 * wires the LastMonth, NextMonth and Day click names to handlers. InitHtml must run before any
 * click arrives, because the handlers use the view it stores. Day clicks change the selection in
 * place and refresh the view, while month clicks swap in a fresh entity and rebind.
 */
using System;
using TorteRia;
using DevExpress.Utils.Drawing;

namespace NorleZo
{
    class CalendarHandle
    {
        public CalendarHandle()
        {
            m_Entity = NewEntity(System.DateTime.Now);
        }

        /// <summary>
        /// Builds the same 6×7 grid as CalendarEntityMeta.NewEntity but leaves every day unchecked,
        /// so a newly shown month has no selection.
        /// </summary>
        private CalendarEntityMeta NewEntity(DateTime Date)
        {
            var Entity = new CalendarEntityMeta();
            Entity.Date = Date;

            Entity.WeekList = new ModuBase.BaseMetaList<CalendarEntityMeta.WeekMeta>();
            var monthBegin = Date.AddDays(-(Date.Day - 1));
            var beginDate = monthBegin.AddDays(-(int)monthBegin.DayOfWeek);
            for (int n = 0; n < 6; n++)
            {
                var item = new CalendarEntityMeta.WeekMeta();
                item.DayList = new ModuBase.BaseMetaList<CalendarEntityMeta.DayMeta>();
                for (int i = 0; i < 7; i++)
                {
                    var dayItem = new CalendarEntityMeta.DayMeta();
                    dayItem.Date = string.Format("{0:yyyy-MM-dd}", beginDate);
                    dayItem.MonthDate = Date;
                    item.DayList.Add(dayItem);
                    beginDate = beginDate.AddDays(1);
                }
                Entity.WeekList.Add(item);
            }

            return Entity;
        }

        public void InitHtml(HtmlViewData HtmlView)
        {
            HtmlView.Event.AddClick("LastMonth", OnLastMonth);
            HtmlView.Event.AddClick("NextMonth", OnNextMonth);
            HtmlView.Event.AddClick("Day", OnDayClick);
            HtmlView.BindData(m_Entity);
            m_HtmlView = HtmlView;
        }

        private void OnDayClick(string ID,HtmlEventArgs  Event)
        {
            // The click's Slot is matched against each day's yyyy-MM-dd string. RefreshData is
            // enough here because the bound entity does not change.
            m_Entity.SetChecked(Event.Slot);
            m_HtmlView.RefreshData();
        }

        private void OnLastMonth(string ID, HtmlEventArgs Event)
        {
            // A new entity replaces the old one, so the previous selection is dropped and BindData
            // is needed to point the view at the new entity.
            m_Entity = NewEntity(m_Entity.Date.AddMonths(-1));
            m_HtmlView.BindData(m_Entity);
        }

        private void OnNextMonth(string ID, HtmlEventArgs Event)
        {
            m_Entity = NewEntity(m_Entity.Date.AddMonths(1));
            m_HtmlView.BindData(m_Entity);
        }

        // private ---------
        private CalendarEntityMeta m_Entity;
        private HtmlViewData m_HtmlView;
    }
}
