/*
 * Keeps a registry of popup editors keyed by element ID for an HTML-rendered view and opens the
 * matching popup when a derived class reports a click. The Set methods register each ID with a
 * kind, a bound field, an option source and an optional change callback. Registering a list or
 * tree kind with fixed data also passes a value-to-text map to AddDisplayText. OnHtmlClick looks
 * up the ID, and ShowWidget builds the popup for that kind from the current field value or the
 * option source. A selection flows through ChangedValue, which writes the field and then fires the
 * callback; UpSource swaps an option source after registration.
 */
using DevExpress.Utils;
using DevExpress.Utils.Html;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using ModuBase;
using ModuControl;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorteRia
{
    public abstract class HtmlWidgetBase
    {
        #region 枚举类型
        /// <summary>
        /// The kind decides which popup ShowWidget opens and whether GetDisplayMap produces display
        /// text at registration.
        /// </summary>
        private enum WidgetType
        {
            Date,
            Time,
            ComboBox,
            Radio,
            Select,
            TextSelect,
            TreeSelect,
            Gallery,
            Checked,
            TreeChecked,
            TileSelect
        }
        #endregion

        #region 注册结构

        /// <summary>
        /// Runs after the value has been written to the field; Value is the popup's result string,
        /// or the clicked slot for Radio.
        /// </summary>
        public delegate void DelegateChangedEvent(HtmlEventArgs Event, string Value);
        /// <summary>
        /// Supplies the option map on demand; GetData invokes it on every popup opening, but only
        /// when no fixed Data is set.
        /// </summary>
        public delegate smap DelegateCustomDataEvent();
        public delegate TreeSelectParam DelegateCustomTreeParamEvent();

        /// <summary>
        /// One registration record. The Set methods fill a single source field, but UpSource can
        /// fill another later, so the getters below apply a fixed precedence.
        /// </summary>
        private class WidgetMeta
        {
            public WidgetType Type;
            public string ID;
            public string Field;
            public smap Data;
            public DelegateChangedEvent OnChanged;

            public DelegateCustomDataEvent DataCustom;

            public TreeSelectParam TreeParam;
            public BaseTreeData TreeData;

            public DelegateCustomTreeParamEvent TreeCustom;

            public WidgetMeta(WidgetType Type, string ID)
            {
                this.Type = Type;
                this.ID = ID;
            }

            /// <summary>
            /// Fixed Data wins over DataCustom, and the delegate is called afresh each time.
            /// Returns null when neither is set, and the popup then receives null.
            /// </summary>
            public smap GetData()
            {
                if (Data != null)
                {
                    return Data;
                }
                if (DataCustom != null)
                {
                    return DataCustom();
                }
                return null;
            }
            /// <summary>
            /// Precedence is TreeParam, then TreeData wrapped in a new TreeSelectParam on every
            /// call, then TreeCustom. For example, a widget registered with a TreeSelectParam keeps
            /// using it even after UpSource sets a BaseTreeData.
            /// </summary>
            public TreeSelectParam GetTreeParam()
            {
                if (TreeParam != null)
                {
                    return TreeParam;
                }
                if (TreeData != null)
                {
                    return new TreeSelectParam(TreeData);
                }
                if (TreeCustom != null)
                {
                    return TreeCustom();
                }
                return null;
            }
        }
        #endregion
        /// <summary>
        /// Holds one entry per registered ID; OnHtmlClick and UpSource both look widgets up here by
        /// that ID.
        /// </summary>
        private map<string, WidgetMeta> m_Widget = new map<string, WidgetMeta>();

        protected abstract Control GetOwner();
        /// <summary>
        /// Writes Value into the field named Kay for the element the event belongs to. ChangedValue
        /// calls it before any callback.
        /// </summary>
        protected abstract void SetFieldValue(HtmlEventArgs Event, string Kay, string Value);
        /// <summary>
        /// Reads the field's current value so the Date and Time popups open at the existing value.
        /// </summary>
        protected abstract string GetFieldValue(HtmlEventArgs Event, string Kay);
        /// <summary>
        /// Receives the field name and a value-to-text map once, at registration, for kinds that
        /// have fixed option data.
        /// </summary>
        protected abstract void AddDisplayText(string Column, smap Data);
        /// <summary>
        /// Called only after a Radio click, which changes the value without any popup.
        /// </summary>
        protected abstract void RefreshData();




        #region 添加
        /// <summary>
        /// Used by the Date and Time overloads, which have no option map, so this path skips the
        /// display-text step.
        /// </summary>
        private void AddWidget(WidgetType Type, string ID, string Field, DelegateChangedEvent Call = null)
        {
            m_Widget.Add(ID, new WidgetMeta(Type, ID) { Field = Field, OnChanged = Call });
        }
        #endregion
        #region 内部

        /// <summary>
        /// ComboBox and Select return Data as registered, so a widget registered with a custom
        /// delegate yields null here. TreeSelect, Gallery and TileSelect convert TreeParam.Data
        /// with Kay as key and Name as text, or else use TreeData's own map. TreeCustom is not
        /// called here. All other kinds return null.
        /// </summary>
        private smap GetDisplayMap(WidgetMeta Widget)
        {
            if (Widget.Type == WidgetType.ComboBox || Widget.Type == WidgetType.Select)
            {
                return Widget.Data;
            }
            // 树状
            if (Widget.Type == WidgetType.TreeSelect || Widget.Type == WidgetType.Gallery || Widget.Type == WidgetType.TileSelect)
            {
                if (Widget.TreeParam != null)
                {
                    return Widget.TreeParam.Data.Tosmap(Widget.TreeParam.Kay, Widget.TreeParam.Name);
                }
                if (Widget.TreeData != null)
                {
                    return Widget.TreeData.GetDisplayMap();
                }
            }
            return null;
        }
        /// <summary>
        /// The field is written before the callback runs, so a callback that reads the field
        /// through GetFieldValue sees the new value.
        /// </summary>
        private void ChangedValue(WidgetMeta Widget, HtmlEventArgs Event, string Value)
        {
            SetFieldValue(Event, Widget.Field, Value);
            if (Widget.OnChanged != null)
            {
                Widget.OnChanged(Event, Value);
            }
        }

        /// <summary>
        /// The display map is computed once, here. A later UpSource changes the popup options but
        /// does not call AddDisplayText again.
        /// </summary>
        private void AddWidget(WidgetMeta Widget)
        {
            m_Widget.Add(Widget.ID, Widget);
            smap Data = GetDisplayMap(Widget);
            if (Data != null)
            {
                AddDisplayText(Widget.Field, Data);
            }
        }

        /// <summary>
        /// Overloads without a Field argument bind the field named the same as the ID.
        /// </summary>
        public void SetDate(string ID, DelegateChangedEvent Call = null)
        {
            AddWidget(WidgetType.Date, ID, ID, Call);
        }
        public void SetDate(string ID, string Field, DelegateChangedEvent Call = null)
        {
            AddWidget(WidgetType.Date, ID, Field, Call);
        }
        public void SetTime(string ID, DelegateChangedEvent Call = null)
        {
            AddWidget(WidgetType.Time, ID, ID, Call);
        }
        public void SetTime(string ID, string Field, DelegateChangedEvent Call = null)
        {
            AddWidget(WidgetType.Time, ID, Field, Call);
        }
        /// <summary>
        /// Fixed-data ComboBox overloads give AddDisplayText the map. The delegate overload does
        /// not, because GetDisplayMap returns Data, which is still null then.
        /// </summary>
        public void SetComboBox(string ID, smap Data, DelegateChangedEvent Call = null)
        {
            AddWidget(new WidgetMeta(WidgetType.ComboBox, ID) { Field = ID, Data = Data, OnChanged = Call });
        }
        public void SetComboBox(string ID, string Field, smap Data, DelegateChangedEvent Call = null)
        {
            AddWidget(new WidgetMeta(WidgetType.ComboBox, ID) { Field = Field, Data = Data, OnChanged = Call });
        }
        public void SetComboBox(string ID, string Field, DelegateCustomDataEvent Custom, DelegateChangedEvent Call = null)
        {
            AddWidget(new WidgetMeta(WidgetType.ComboBox, ID) { Field = Field, DataCustom = Custom, OnChanged = Call });
        }
        /// <summary>
        /// Radio has no option source; the value comes from the clicked slot in ShowWidget.
        /// </summary>
        public void SetRadio(string ID, DelegateChangedEvent Call = null)
        {
            AddWidget(new WidgetMeta(WidgetType.Radio, ID) { Field = ID, OnChanged = Call });
        }
        public void SetSelect(string ID, smap Data, DelegateChangedEvent Call = null)
        {
            AddWidget(new WidgetMeta(WidgetType.Select, ID) { Field = ID, Data = Data, OnChanged = Call });
        }
        public void SetSelect(string ID, string Field, smap Data, DelegateChangedEvent Call = null)
        {
            AddWidget(new WidgetMeta(WidgetType.Select, ID) { Field = Field, Data = Data, OnChanged = Call });
        }

        public void SetSelect(string ID, string Field, DelegateCustomDataEvent Custom, DelegateChangedEvent Call = null)
        {
            AddWidget(new WidgetMeta(WidgetType.Select, ID) { Field = Field, DataCustom = Custom, OnChanged = Call });
        }

        /// <summary>
        /// Each string becomes both key and text, so ["A","B"] maps A→A and B→B and the stored
        /// value is the text itself. TextSelect never reaches AddDisplayText, and it has no change
        /// callback overload.
        /// </summary>
        public void SetTextSelect(string ID, vstring Data)
        {
            AddWidget(new WidgetMeta(WidgetType.TextSelect, ID) { Field = ID, Data = Data.Tosmap(x => x, x => x) });
        }
        public void SetTextSelect(string ID, string Field, vstring Data)
        {
            AddWidget(new WidgetMeta(WidgetType.TextSelect, ID) { Field = Field, Data = Data.Tosmap(x => x, x => x) });
        }
        /// <summary>
        /// Checked kinds get no display text at registration, because GetDisplayMap returns null
        /// for them.
        /// </summary>
        public void SetChecked(string ID, smap Data, DelegateChangedEvent Call = null)
        {
            AddWidget(new WidgetMeta(WidgetType.Checked, ID) { Field = ID, Data = Data, OnChanged = Call });
        }
        public void SetChecked(string ID, string Field, smap Data, DelegateChangedEvent Call = null)
        {
            AddWidget(new WidgetMeta(WidgetType.Checked, ID) { Field = Field, Data = Data, OnChanged = Call });
        }
        public void SetChecked(string ID, string Field, DelegateCustomDataEvent Custom, DelegateChangedEvent Call = null)
        {
            AddWidget(new WidgetMeta(WidgetType.Checked, ID) { Field = Field, DataCustom = Custom, OnChanged = Call });
        }
        /// <summary>
        /// Every tree overload binds Field to ID; none of them takes a separate field name.
        /// </summary>
        public void SetTreeSelect(string ID, TreeSelectParam Param, DelegateChangedEvent Call = null)
        {
            AddWidget(new WidgetMeta(WidgetType.TreeSelect, ID) { Field = ID, TreeParam = Param, OnChanged = Call });
        }
        public void SetTreeSelect(string ID, BaseTreeData Data, DelegateChangedEvent Call = null)
        {
            AddWidget(new WidgetMeta(WidgetType.TreeSelect, ID) { Field = ID, TreeData = Data, OnChanged = Call });
        }
        public void SetTreeSelect(string ID, DelegateCustomTreeParamEvent Custom, DelegateChangedEvent Call = null)
        {
            AddWidget(new WidgetMeta(WidgetType.TreeSelect, ID) { Field = ID, TreeCustom = Custom, OnChanged = Call });
        }

        public void SetTreeChecked(string ID, TreeSelectParam Param, DelegateChangedEvent Call = null)
        {
            AddWidget(new WidgetMeta(WidgetType.TreeChecked, ID) { Field = ID, TreeParam = Param, OnChanged = Call });
        }
        public void SetTreeChecked(string ID, BaseTreeData Data, DelegateChangedEvent Call = null)
        {
            AddWidget(new WidgetMeta(WidgetType.TreeChecked, ID) { Field = ID, TreeData = Data, OnChanged = Call });
        }
        public void SetTreeChecked(string ID, DelegateCustomTreeParamEvent Custom, DelegateChangedEvent Call = null)
        {
            AddWidget(new WidgetMeta(WidgetType.TreeChecked, ID) { Field = ID, TreeCustom = Custom, OnChanged = Call });
        }

        public void SetTileSelect(string ID, TreeSelectParam Param, DelegateChangedEvent Call = null)
        {
            AddWidget(new WidgetMeta(WidgetType.TileSelect, ID) { Field = ID, TreeParam = Param, OnChanged = Call });
        }
        public void SetTileSelect(string ID, BaseTreeData Data, DelegateChangedEvent Call = null)
        {
            AddWidget(new WidgetMeta(WidgetType.TileSelect, ID) { Field = ID, TreeData = Data, OnChanged = Call });
        }
        public void SetTileSelect(string ID, DelegateCustomTreeParamEvent Custom, DelegateChangedEvent Call = null)
        {
            AddWidget(new WidgetMeta(WidgetType.TileSelect, ID) { Field = ID, TreeCustom = Custom, OnChanged = Call });
        }

        #endregion
        #region 刷新

        /// <summary>
        /// Unknown IDs are ignored. Only this one source field is replaced, so if TreeParam is
        /// already set, updating TreeData or TreeCustom has no effect because TreeParam still takes
        /// precedence.
        /// </summary>
        public void UpSource(string ID, TreeSelectParam Param)
        {
            if (!m_Widget.find(ID)) return;
            m_Widget[ID].TreeParam = Param;
        }
        public void UpSource(string ID, BaseTreeData Data)
        {
            if (!m_Widget.find(ID)) return;
            m_Widget[ID].TreeData = Data;
        }
        /// <summary>
        /// Setting Data on a widget registered with a custom delegate makes the fixed map override
        /// the delegate from then on.
        /// </summary>
        public void UpSource(string ID, smap Data)
        {
            if (!m_Widget.find(ID)) return;
            m_Widget[ID].Data = Data;
        }

        #endregion


        #region 执行
        /// <summary>
        /// Returns the point 30 pixels below the top-left corner of the clicked bounds, so (100,
        /// 700) gives (100, 730).
        /// </summary>
        private Point GetPopupPoint(HtmlEventArgs Event)
        {
            int MinPopupHeight = 600;
            if (Event.Bounds.Location.Y < MinPopupHeight)
            {
                return new Point(Event.Bounds.Location.X, Event.Bounds.Location.Y + 30);
            }
            else
            {
                return new Point(Event.Bounds.Location.X, Event.Bounds.Location.Y + 30);
            }
        }


        /// <summary>
        /// Each popup gets a lambda that captures this Widget and Event, so a later selection is
        /// written back for the element that was clicked. Tree kinds return without a popup when
        /// GetTreeParam yields null.
        /// </summary>
        private void ShowWidget(WidgetMeta Widget, HtmlEventArgs Event)
        {
            if (Widget.Type == WidgetType.Date)
            {
                CalendarPopup PopupCalendar = new CalendarPopup(GetOwner(), (x) =>
                {
                    ChangedValue(Widget, Event, x);
                });
                PopupCalendar.ShowPopup(GetFieldValue(Event, Widget.Field), Event);

            }
            else if (Widget.Type == WidgetType.Time)
            {
                TimePopup PopupTime = new TimePopup(GetOwner(), (x) =>
                {
                    ChangedValue(Widget, Event, x);
                });
                PopupTime.ShowPopup(GetFieldValue(Event, Widget.Field), Event);

            }
            else if (Widget.Type == WidgetType.ComboBox)
            {
                ComboPopup PopupCombo = new ComboPopup(GetOwner(), (x) =>
                {
                    ChangedValue(Widget, Event, x);
                });
                PopupCombo.ShowPopup(Widget.GetData(), Event);
            }
            else if (Widget.Type == WidgetType.Radio)
            {
                // No popup: the clicked slot becomes the value directly, and RefreshData redraws
                // the view. Only this branch refreshes here.
                ChangedValue(Widget, Event, Event.Slot);
                RefreshData();
            }
            else if (Widget.Type == WidgetType.Select || Widget.Type == WidgetType.TextSelect)
            {
                SelectPopup Popup = new SelectPopup(GetOwner(), (x) =>
                {
                    ChangedValue(Widget, Event, x);
                });
                Popup.ShowPopup(Widget.GetData(), Event);
            }
            else if (Widget.Type == WidgetType.TreeSelect)
            {
                TreeSelectParam Param = Widget.GetTreeParam();
                if (Param == null) return;
                TreeSelectPopup Popup = new TreeSelectPopup(GetOwner(), (x) =>
                {
                    ChangedValue(Widget, Event, x);
                });
                Popup.ShowPopup(Param, Event);

            }
            else if (Widget.Type == WidgetType.Gallery)
            {
                TreeSelectParam Param = Widget.GetTreeParam();
                if (Param == null) return;
                GalleryPopup Popup = new GalleryPopup(GetOwner(), (x) =>
                {
                    ChangedValue(Widget, Event, x);
                });
                Popup.ShowPopup(Param, Event);
            }
            else if (Widget.Type == WidgetType.TileSelect)
            {
                TreeSelectParam Param = Widget.GetTreeParam();
                if (Param == null) return;
                TileSelectPopup Popup = new TileSelectPopup(GetOwner(), (x) =>
                {
                    ChangedValue(Widget, Event, x);
                });
                Popup.ShowPopup(Param, Event);
            }
            else if (Widget.Type == WidgetType.Checked)
            {
                CheckedPopup Popup = new CheckedPopup(GetOwner(), (x) =>
                {
                    ChangedValue(Widget, Event, x);
                });
                Popup.ShowPopup(Widget.GetData(), Event);
            }
            else if (Widget.Type == WidgetType.TreeChecked)
            {
                TreeSelectParam Param = Widget.GetTreeParam();
                if (Param == null) return;
                CheckedPopup Popup = new CheckedPopup(GetOwner(), (x) =>
                {
                    ChangedValue(Widget, Event, x);
                });
                // The tree is flattened into a key-to-name map, so TreeChecked reuses the same
                // CheckedPopup as Checked.
                Popup.ShowPopup(Param.Data.Tosmap(Param.Kay, Param.Name), Event);
            }
        }
        /// <summary>
        /// Entry point for derived classes on a click; clicks on IDs that were never registered do
        /// nothing.
        /// </summary>
        protected void OnHtmlClick(string ID, HtmlEventArgs Event)
        {
            if (!m_Widget.find(ID)) return;
            WidgetMeta Widget = m_Widget[ID];
            ShowWidget(Widget, Event);
        }
        #endregion
    }
}
