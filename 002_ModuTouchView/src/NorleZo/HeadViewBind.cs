/*
 * Collects header field descriptions in registration order. Each Add method fixes the control type
 * and fills in a default value where one applies. Date defaults are computed from sys.GetDay()
 * when the field is added, so they reflect that day rather than the day the header is shown. A day
 * limit is also stored, starting at zero until SetLimitDayMax is called.
 */
using ModuBase;
using System.Windows.Forms;
using TorteRia;

namespace NorleZo
{
    public class HeadViewBind
    {
        public delegate void DelegateBackClick();

        /// <summary>
        /// Returns the live list, not a copy.
        /// </summary>
        public vector<HeadFieldMeta> GetFieldList()
        {
            return m_FieldList;
        }

        public void SetLimitDayMax(int Day)
        {
            m_LimitDayMax = Day;
        }

        public int GetLimitDayMax()
        {
            return m_LimitDayMax;
        }

        public void AddTitle(string Title, HtmlEventBase.DelegateClick OnBack)
        {
            // The title always uses the fixed key HeadTitle, so a second title gets the same key.
            // The back handler goes in OnClick and the title text in DefaultValue.
            m_FieldList.Add(new HeadFieldMeta(HeadBindType.Title, "HeadTitle")
            {
                OnClick = OnBack, 
                DefaultValue = Title
            });
        }

        public void AddDate(string Kay)
        {
            m_FieldList.Add(new HeadFieldMeta(HeadBindType.Date, Kay)
            {
                DefaultValue = sys.GetDay()
            });
        }

        public void AddDateSpan(string Kay)
        {
            // A span default is two dates joined by a comma, start then end, both today.
            m_FieldList.Add(new HeadFieldMeta(HeadBindType.DateSpan, Kay)
            {
                DefaultValue = sys.GetDay() + "," + sys.GetDay()
            });
        }

        public void AddDateSpan(string Kay, smap ComboField)
        {
            // The combo form stores its ComboField map and uses the separate DateSpanCombo type;
            // the default span is the same.
            m_FieldList.Add(new HeadFieldMeta(HeadBindType.DateSpanCombo, Kay)
            {
                ComboField = ComboField,
                DefaultValue = sys.GetDay() + "," + sys.GetDay()
            });
        }

        public void AddDateTimeSpan(string Kay)
        {
            // Start and end bracket the whole day, from 0:0:0 to 23:59:59, in the same
            // comma-joined form.
            m_FieldList.Add(new HeadFieldMeta(HeadBindType.DateTimeSpan, Kay)
            {
                DefaultValue = sys.GetDay() + " 0:0:0," + sys.GetDay() + " 23:59:59"
            });
        }

        public void AddDateTimeSpan(string Kay, smap ComboField)
        {
            m_FieldList.Add(new HeadFieldMeta(HeadBindType.DateTimeSpanCombo, Kay)
            {
                ComboField = ComboField, 
                DefaultValue = sys.GetDay() + " 0:0:0," + sys.GetDay() + " 23:59:59"
            });
        }

        public void AddComboBox(string Kay, smap Data)
        {
            // No click handler is set here; use the overload that takes one if a selection must be
            // reported.
            m_FieldList.Add(new HeadFieldMeta(HeadBindType.ComboBox, Kay, Data));
        }

        public void AddComboBox(string Kay, smap Data, HtmlEventBase.DelegateClick OnClick)
        {
            m_FieldList.Add(new HeadFieldMeta(HeadBindType.ComboBox, Kay, Data)
            {
                OnClick = OnClick
            });
        }

        public void AddButton(string Kay, string Name, HtmlEventBase.DelegateClick OnClick)
        {
            m_FieldList.Add(new HeadFieldMeta(HeadBindType.Button, Kay)
            {
                OnClick = OnClick, 
                DefaultValue = Name
            });
        }

        public void AddButtonGroup(string Kay, smap Data, HtmlEventBase.DelegateClick OnClick)
        {
            m_FieldList.Add(new HeadFieldMeta(HeadBindType.ButtonGroup, Kay, Data)
            {
                OnClick = OnClick
            });
        }

        public void AddButtonQuery(HtmlEventBase.DelegateClick OnClick)
        {
            // Uses the fixed key HeadQuery with a fixed caption in DefaultValue.
            m_FieldList.Add(new HeadFieldMeta(HeadBindType.ButtonQuery, "HeadQuery")
            {
                OnClick = OnClick, DefaultValue = "查询"
            });
        }

        public void AddSearch(string Kay, vstring SearchField)
        {
            m_FieldList.Add(new HeadFieldMeta(HeadBindType.Search, Kay)
            {
            SearchField = SearchField
            });
        }

        public void AddSearch()
        {
            // The parameterless form uses the key Search and leaves SearchField null.
            m_FieldList.Add(new HeadFieldMeta(HeadBindType.Search, "Search"));
        }

        public void AddSwitch(string Kay, string Caption, HtmlEventBase.DelegateClick OnClick)
        {
            // Unlike buttons, the label goes to Caption and DefaultValue stays empty.
            m_FieldList.Add(new HeadFieldMeta(HeadBindType.Switch, Kay)
            {
                OnClick = OnClick,Caption = Caption
            });
        }
        // private ----------------------
        private vector<HeadFieldMeta> m_FieldList = new vector<HeadFieldMeta>();
        private int m_LimitDayMax = 0;
    };
}
