/*
 * Turns a header binding into a list of widgets, shows them in an HTML view, reacts to clicks on
 * them and turns their current values into query parameters. HeadHandle builds a HeadEntityMeta
 * from the bound field list in its constructor and binds it to the view in InitHtml. View clicks
 * are routed by ID to handlers that open popups, write the picked value back into the widget and
 * refresh the view. A date range is kept in one Value string, with the start and end joined by a
 * comma. GetQuery and GetQueryBind walk the same widget list with the same key rule, and GetWhere
 * feeds the first into the second.
 */
using System;

using ModuBase;
using TorteRia;
using ModuBind;
using ModuControl;

using System.Windows.Forms;
using System.Drawing;

namespace NorleZo
{
    /// <summary>
    /// 头部数据实体
    /// </summary>
    class HeadEntityMeta : BaseMeta
    {
        /// <summary>
        /// 小部件列表
        /// </summary>
        public BaseMetaList<WidgetMeta> WidgetList { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            // Text of the first Title widget, or an empty string when the header has none.
            get
            {
                WidgetMeta Meta = WidgetList.FindItem(s => s.Type == HeadBindType.Title);
                if (Meta == null) return "";
                return Meta.Text;
            }
        }

        /// <summary>
        /// 日期项
        /// </summary>
        public BaseMetaList<WidgetMeta> Date
        {
            get
            {
                // Each of these list properties filters WidgetList by type on every read, so
                // widgets added later show up in the next read.
                return WidgetList.Where(s => s.Type == HeadBindType.Date);
            }
        }

        public BaseMetaList<WidgetMeta> DateSpan
        {
            get
            {
                return WidgetList.Where(s => s.Type == HeadBindType.DateSpan);
            }
        }

        public BaseMetaList<WidgetMeta> DateSpanCombo
        {
            get
            {
                return WidgetList.Where(s => s.Type == HeadBindType.DateSpanCombo);
            }
        }

        public BaseMetaList<WidgetMeta> DateTimeSpan
        {
            get
            {
                return WidgetList.Where(s => s.Type == HeadBindType.DateTimeSpan);
            }
        }

        public BaseMetaList<WidgetMeta> DateTimeSpanCombo
        {
            get
            {
                return WidgetList.Where(s => s.Type == HeadBindType.DateTimeSpanCombo);
            }
        }

        /// <summary>
        /// 下拉选择项
        /// </summary>
        public BaseMetaList<WidgetMeta> ComboBox
        {
            get
            {
                return WidgetList.Where(s => s.Type == HeadBindType.ComboBox);
            }
        }

        public BaseMetaList<WidgetMeta> ButtonGroup
        {
            get
            {
                return WidgetList.Where(s => s.Type == HeadBindType.ButtonGroup);
            }
        }

        /// <summary>
        /// 是否有搜索按钮
        /// </summary>
        public bool IsSearch
        {
            get
            {
                // True when at least one Search widget exists.
                return WidgetList.Where(s => s.Type == HeadBindType.Search).size() > 0;
            }
        }

        /// <summary>
        /// 搜索条件
        /// </summary>
        public string Search
        {
            get
            {
                // Reads and writes go to the first Search widget only. With none, the getter gives
                // an empty string and the setter does nothing.
                WidgetMeta Meta = WidgetList.FindItem(s => s.Type == HeadBindType.Search);
                if (Meta == null) return "";
                return Meta.Value;
            }
            set
            {
                WidgetMeta Meta = WidgetList.FindItem(s => s.Type == HeadBindType.Search);
                if (Meta != null) Meta.Value = value;
            }
        }

        /// <summary>
        /// 查询按钮
        /// </summary>
        public BaseMetaList<WidgetMeta> ButtonQuery
        {
            get
            {
                return WidgetList.Where(s => s.Type == HeadBindType.ButtonQuery);
            }
        }

        /// <summary>
        /// 按钮
        /// </summary>
        public BaseMetaList<WidgetMeta> Button
        {
            get
            {
                return WidgetList.Where(s => s.Type == HeadBindType.Button);
            }
        }

        /// <summary>
        /// 增加项目
        /// </summary>
        /// <param name="Item"></param>
        public void AddWidget(HeadFieldMeta Item)
        {
            // Copies the type, key and default value from the field. The field itself is kept in
            // Item, so later lookups of Data, ComboField, OnClick and SearchField go through it.
            WidgetMeta Meta =new WidgetMeta();
            Meta.Item = Item;
            Meta.Type = Item.Type;
            Meta.Kay = Item.Kay;
            Meta.Value = Item.DefaultValue;
            // With a ComboField, the chosen field starts as ComboField.GetTop(). GetQuery then
            // uses FieldValue as the parameter name instead of Kay.
            if(Item.ComboField!=null)
            {
                Meta.FieldValue = Item.ComboField.GetTop();
            }
            // A ComboBox with no default takes Item.Data.GetTop(), so it has a value before the
            // first query. Other types without a default keep a null Value.
            if (Meta.Value == null)
            {
                if (sys.IsIn(Item.Type, HeadBindType.ComboBox))
                {
                    Meta.Value = Item.Data.GetTop();
                }
            }
            WidgetList.Add(Meta);
        }

        /// <summary>
        /// 小部件
        /// </summary>
        public class WidgetMeta : BaseMeta
        {
            /// <summary>
            /// 连接项
            /// </summary>
            public HeadFieldMeta Item;

            /// <summary>
            /// 类型
            /// </summary>
            public HeadBindType Type { get; set; }

            /// <summary>
            /// 导航
            /// </summary>
            public string Kay { get; set; }

            /// <summary>
            /// 原始值
            /// </summary>
            public string Value { get; set; }

            /// <summary>
            /// 页面值
            /// </summary>
            public string Text
            {
                // Display form of Value. Null shows as empty and a range "A,B" shows as "A 到 B". A
                // ComboBox value is looked up in Item.Data, with the raw value passed as the
                // second argument. Any other type shows Value unchanged.
                get
                {
                    if (Value == null) return "";
                    if (sys.IsIn(Type, HeadBindType.DateSpan, HeadBindType.DateSpanCombo, HeadBindType.DateTimeSpan, HeadBindType.DateTimeSpanCombo))
                    {
                        vstring Date = sys.separ(Value, 2);
                        return Date[0] + " 到 " + Date[1];
                    }
                    else if (Type == HeadBindType.ComboBox)
                    {
                        return Item.Data.Get(Value, Value);
                    }
                    return Value;
                }
            }

            /// <summary>
            /// 日期空间，取开始日期
            /// </summary>
            public string DateStart
            {
                // First comma-separated part of Value, which is the range start.
                get
                {
                    if (Value == null) return "";
                    return sys.separ(Value, ',', 0).GetTop();
                }
            }

            /// <summary>
            /// 日期控件，取结束日期
            /// </summary>
            public string DateEnd
            {
                // Second part of Value, which is the range end, split the same way Text splits it.
                get
                {
                    if (Value == null) return "";
                    return sys.separ(Value, 2)[1];
                }
            }

            /// <summary>
            /// 字段值
            /// </summary>
            public string FieldValue { get; set; }

            /// <summary>
            /// 字段名称
            /// </summary>
            public string FieldText
            {
                // Display name of FieldValue in Item.ComboField, with "" passed as the second
                // argument of Get. It is empty when FieldValue or ComboField is missing.
                get
                {
                    if (FieldValue == null) return "";
                    if (Item.ComboField == null) return "";
                    return Item.ComboField.Get(FieldValue, "");
                }
            }

            /// <summary>
            /// 分段选择列表
            /// </summary>
            public BaseMetaList<RadioItemMeta> RadioList
            {
                // Builds a new list from Item.Data's entries on every read, in their enumeration
                // order. It returns null when the field has no Data.
                get
                {
                    if (Item.Data == null) return null;
                    BaseMetaList<RadioItemMeta> Result = new BaseMetaList<RadioItemMeta>();
                    foreach (var p in Item.Data.each())
                    {
                        RadioItemMeta Meta = new RadioItemMeta();
                        // WidgetKay is the widget key and the entry key joined by a comma; for
                        // example, Kay "State" and key "1" give "State,1". OnHeadClick splits the
                        // event slot on that comma, finds the widget by the first part, and
                        // RaidoItemClick passes the second part on.
                        Meta.WidgetKay = Item.Kay + "," + p.Key;
                        Meta.Value = p.Key;
                        Meta.Text = p.Value;
                        // A badge is attached only when a Badge map is set and contains this
                        // entry's key.
                        if (Badge != null)
                        {
                            if (Badge.find(Meta.Value))
                            {
                                Meta.Badge = Badge[Meta.Value];
                            }
                        }
                        Result.Add(Meta);
                    }
                    // Flags the first and last entries for the template. With a single entry, both
                    // flags land on the same item.
                    Result.GetTop().IsFirst = true;
                    Result.GetLast().IsLast = true;
                    return Result;
                }
            }

            /// <summary>
            /// 显示数量
            /// </summary>
            public smap Badge=null;
        }

        public class RadioItemMeta : BaseMeta
        {
            /// <summary>
            /// 小部件导航
            /// </summary>
            public string WidgetKay { get; set; }

            /// <summary>
            /// 取值
            /// </summary>
            public string Value { get; set; }

            /// <summary>
            /// 显示名称
            /// </summary>
            public string Text { get; set; }

            /// <summary>
            /// 是否第一项
            /// </summary>
            public bool IsFirst { get; set; }

            /// <summary>
            /// 是否最后一项
            /// </summary>
            public bool IsLast { get; set; }

            /// <summary>
            /// 是否显示数量
            /// </summary>
            public bool IsBadge
            {
                // True when Badge holds text. RadioList fills Badge only from the widget's Badge
                // map.
                get
                {
                    return !sys.IsNullOrEmpty(Badge);
                }
            }

            /// <summary>
            /// 显示的数量
            /// </summary>
            public string Badge { get; set; }
        }
    }

    /// <summary>
    /// 处理头部
    /// </summary>
    class HeadHandle
    {
        /// <summary>
        /// m_HtmlView stays null until InitHtml runs, and every popup callback refreshes through
        /// it.
        /// </summary>
        Control m_Owner;
        HeadViewBind m_BindData;
        HtmlViewData m_HtmlView;
        HeadEntityMeta m_Entity;

        /// <summary>
        /// Builds the widget entity at once, so GetQuery and GetSearch already work before
        /// InitHtml.
        /// </summary>
        public HeadHandle(Control Owner, HeadViewBind Bind)
        {
            m_Owner = Owner;
            m_BindData = Bind;
            m_Entity = NewEntity(Bind);
        }

        /// <summary>
        /// 从绑定中生成实体
        /// </summary>
        /// <param name="Bind"></param>
        /// <returns></returns>
        private HeadEntityMeta NewEntity(HeadViewBind Bind)
        {
            HeadEntityMeta Meta = new HeadEntityMeta();
            Meta.WidgetList = new BaseMetaList<HeadEntityMeta.WidgetMeta>();
            // Widgets keep the order of Bind.GetFieldList().
            foreach(HeadFieldMeta p in Bind.GetFieldList().each())
            {
                Meta.AddWidget(p);
            }
            return Meta;
        }

        /// <summary>
        /// 
        /// 初始化HTML
        /// </summary>
        /// <param name="HtmlView"></param>
        public void InitHtml(HtmlViewData HtmlView)
        {
            // Registers the "Search" edit and the click handler before binding the entity, then
            // keeps the view for later refreshes.
            HtmlView.Edit.SetEdit("Search", null);
            HtmlView.Event.AddClick(OnHeadClick);

            HtmlView.BindData(m_Entity);
            m_HtmlView = HtmlView;
        }

        /// <summary>
        /// 按钮点击
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="Event"></param>
        private void OnHeadClick(string ID,HtmlEventArgs Event)
        {
            // The part of Event.Slot before its first comma is the widget key; for radio items the
            // entry key follows it. Widget is null when no key matches, and CloseSearch does not
            // use it.
            vstring But = sys.separ(Event.Slot,',', 0);
            var Widget = m_Entity.WidgetList.FindItem(s => s.Kay == But.GetTop());
            // The IDs are tested one by one rather than with else-if, but they are all distinct,
            // so at most one handler runs. "Back" shares ButtonClick.
            if (ID == "ComboField") ComboFieldClick(Widget, Event);
            if (ID == "Date") DateClick(Widget, Event);
            if (ID == "DateStart") DateStartClick(Widget, Event);
            if (ID == "DateEnd") DateEndClick(Widget, Event);
            if (ID == "DateTimeSpan") DateTimeSpanClick(Widget, Event);
            if (ID == "ComboBox") ComboBoxClick(Widget, Event);
            if (ID == "RaidoItem") RaidoItemClick(Widget, Event);
            if (ID == "Button") ButtonClick(Widget, Event);
            if (ID == "Back") ButtonClick(Widget, Event);
            if (ID == "CloseSearch") CloseSearch();
        }

        /// <summary>
        /// 弹出点
        /// </summary>
        /// <param name="Event"></param>
        /// <returns></returns>
        private Point GetPopupPoint(HtmlEventArgs Event)
        {
            // Places the popup at the clicked element's left edge and 30 units below its top, with
            // the 30 passed through LayoutScaleDPI.GetScaleHeight.
            return new Point(Event.Bounds.Location.X, Event.Bounds.Location.Y + LayoutScaleDPI.GetScaleHeight(30));
        }

        /// <summary>
        /// 字段点击
        /// </summary>
        /// <param name="Widget"></param>
        /// <param name="Event"></param>
        private void ComboFieldClick(HeadEntityMeta.WidgetMeta Widget, HtmlEventArgs Event)
        {
            // The picked field replaces FieldValue, which changes the parameter name that GetQuery
            // and GetQueryBind use for this widget.
            ComboPopup Popup = new ComboPopup(m_Owner, (s) =>
            {
                Widget.FieldValue = s;
                m_HtmlView.RefreshData();
            });
            Popup.ShowPopup(Widget.Item.ComboField, GetPopupPoint(Event));
        }

        /// <summary>
        /// 日期控件
        /// </summary>
        /// <param name="Widget"></param>
        /// <param name="Event"></param>
        private void DateClick(HeadEntityMeta.WidgetMeta Widget, HtmlEventArgs Event)
        {
            // For a single date, the picked value replaces Value outright.
            CalendarPopup CalPopup = new CalendarPopup(m_Owner, (s) =>
              {
                  Widget.Value = s;
                  m_HtmlView.RefreshData();
              });
            CalPopup.ShowPopup(Widget.Value,GetPopupPoint(Event));
        }

        /// <summary>
        /// 开始日期控件
        /// </summary>
        /// <param name="Widget"></param>
        /// <param name="Event"></param>
        private void DateStartClick(HeadEntityMeta.WidgetMeta Widget, HtmlEventArgs Event)
        {
            // Splits Value before the popup opens and keeps the old end in the closure, so the new
            // value becomes "picked,end".
            vstring Date = sys.separ(Widget.Value,',', 0);
            CalendarPopup CalPopup = new CalendarPopup(m_Owner, (s) =>
            {
                Widget.Value = s + "," + Date[1];
                m_HtmlView.RefreshData();
            });
            CalPopup.ShowPopup(Date[0], GetPopupPoint(Event));
        }

        /// <summary>
        /// 结束日期控件
        /// </summary>
        /// <param name="Widget"></param>
        /// <param name="Event"></param>
        private void DateEndClick(HeadEntityMeta.WidgetMeta Widget, HtmlEventArgs Event)
        {
            // Keeps the old start in the closure, so the new value becomes "start,picked".
            vstring Date = sys.separ(Widget.Value, 2);
            CalendarPopup CalPopup = new CalendarPopup(m_Owner, (s) =>
            {
                Widget.Value = Date[0] + "," + s;
                m_HtmlView.RefreshData();
            });
            CalPopup.ShowPopup(Date[1], GetPopupPoint(Event));
        }

        /// <summary>
        /// 日期时间点击
        /// </summary>
        /// <param name="Widget"></param>
        /// <param name="Event"></param>
        private void DateTimeSpanClick(HeadEntityMeta.WidgetMeta Widget, HtmlEventArgs Event)
        {

        }

        /// <summary>
        /// 下拉菜单点击
        /// </summary>
        /// <param name="Widget"></param>
        /// <param name="Event"></param>
        private void ComboBoxClick(HeadEntityMeta.WidgetMeta Widget, HtmlEventArgs Event)
        {
            // After storing the choice and refreshing the view, forwards the chosen key to the
            // field's OnClick when one is set.
            ComboPopup Popup = new ComboPopup(m_Owner, (s) =>
             {
                 Widget.Value = s;
                 m_HtmlView.RefreshData();
                 if (Widget.Item.OnClick != null) Widget.Item.OnClick(s, Event);
             });
            Popup.ShowPopup(Widget.Item.Data, GetPopupPoint(Event));
        }

        /// <summary>
        /// 分段选择
        /// </summary>
        /// <param name="Widget"></param>
        /// <param name="Event"></param>
        private void RaidoItemClick(HeadEntityMeta.WidgetMeta Widget, HtmlEventArgs Event)
        {
            // Slot[1] is the entry key that RadioList appended to WidgetKay. The widget value is
            // left unchanged here, and the choice goes only to OnClick.
            vstring Slot = sys.separ(Event.Slot, ',', 0);
            Widget.Item.OnClick(Slot[1], Event);
        }

        /// <summary>
        /// 按钮点击
        /// </summary>
        /// <param name="Widget"></param>
        /// <param name="Event"></param>
        private void ButtonClick(HeadEntityMeta.WidgetMeta Widget, HtmlEventArgs Event)
        {
            // Passes the event's own ID, not a widget value, to the field's handler.
            Widget.Item.OnClick(Event.ID, Event);
        }

        /// <summary>
        /// 获取搜索
        /// </summary>
        /// <returns></returns>
        public string GetSearch()
        {
            return m_Entity.Search;
        }

        /// <summary>
        /// 关闭搜索
        /// </summary>
        void CloseSearch()
        {
            // Clears the value of the first Search widget, if there is one.
            m_Entity.Search = "";
        }

        /// <summary>
        /// 输出数据包
        /// </summary>
        /// <returns></returns>
        public smap GetQuery()
        {
            // Day is the day limit, and the cutoff DayStr comes from sys.GetDay(1 - Day); for
            // example, Day 7 calls GetDay(-6). When Day is positive, a date that GetDayDiff
            // reports as earlier than the cutoff is replaced by the cutoff.
            int Day = m_BindData.GetLimitDayMax();
            string DayStr = sys.GetDay(1 - Day);
            smap Param = new smap();
            foreach (var p in m_Entity.WidgetList.each())
            {
                // The parameter name is the picked combo field when there is one, otherwise the
                // widget key.
                string Kay = sys.IsNullOrEmpty(p.FieldValue) ? p.Kay : p.FieldValue;
                //日期区间
                if (p.Type == HeadBindType.DateSpan || p.Type == HeadBindType.DateSpanCombo
                    || p.Type == HeadBindType.DateTimeSpan || p.Type == HeadBindType.DateTimeSpanCombo)
                {
                    // A range adds two entries: its start under Kay and its end under "End" + Kay.
                    // For example, Kay "Time" gives "Time" and "EndTime". Only the start is
                    // checked against the cutoff.
                    vstring Date = sys.separ(p.Value, ',', 0);
                    if (Day > 0 && sys.GetDayDiff(Date[0], DayStr) < 0)
                    {
                        Param.Add(Kay, DayStr);
                    }
                    else
                    {
                        Param.Add(Kay, Date[0]);
                    }
                    Param.Add("End" + Kay, Date[1]);
                    continue;
                }
                //单日期
                if (p.Type == HeadBindType.Date)
                {
                    // Applies the same cutoff check as for a range start, to the whole value.
                    if (Day > 0 && sys.GetDayDiff(p.Value, DayStr) < 0)
                    {
                        Param.Add(Kay, DayStr);
                    }
                    else
                    {
                        Param.Add(Kay, p.Value);
                    }
                    continue;
                }
                //下拉框，搜索
                if (p.Type == HeadBindType.ComboBox || p.Type == HeadBindType.Search)
                {
                    // ComboBox and Search values go in as stored. Other widget types, such as
                    // titles and buttons, add nothing.
                    Param.Add(Kay, p.Value);
                    continue;
                }
            }
            return Param;
        }

        /// <summary>
        /// 取查询绑定器
        /// </summary>
        /// <returns></returns>
        private QueryBind GetQueryBind()
        {
            // Uses the same Kay rule as GetQuery, so the names line up. Single dates go through
            // AddDate, ranges through AddDateTime and combos through AddEqual. A search widget is
            // added only when its field has a SearchField.
            QueryBind Bind = new QueryBind();
            foreach (var p in m_Entity.WidgetList.each())
            {
                string Kay = sys.IsNullOrEmpty(p.FieldValue) ? p.Kay : p.FieldValue;
                if (p.Type == HeadBindType.Date)
                {
                    Bind.AddDate(Kay);
                }
                else if (p.Type == HeadBindType.DateSpan || p.Type == HeadBindType.DateSpanCombo
                    || p.Type == HeadBindType.DateTimeSpan || p.Type == HeadBindType.DateTimeSpanCombo)
                {
                    Bind.AddDateTime(Kay);
                }
                else if (p.Type == HeadBindType.ComboBox)
                {
                    Bind.AddEqual(Kay);
                }
                else if (p.Type == HeadBindType.Search)
                {
                    if (p.Item.SearchField != null) Bind.AddSearch(Kay, p.Item.SearchField);
                }
            }
            return Bind;
        }

        /// <summary>
        /// 查询参数
        /// </summary>
        /// <returns></returns>
        public DBWhere GetWhere()
        {
            // Rebuilds both the binder and the parameter map on each call, so the result follows
            // the widgets' current values.
            return GetQueryBind().GetWhere(GetQuery());
        }
    }
}
