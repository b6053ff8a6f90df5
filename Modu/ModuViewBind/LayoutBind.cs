/*
 * Builds a form from a ViewBind and owns its field controls by key. Init asks the subclass for the
 * view's control, registers it through AddView, docks it into the panel and runs UpLimitShow once.
 * Every field control is registered in m_FieldList by CreateControl. All value access (single
 * values, whole records, sources and data objects in Tag) goes through that map and the field's
 * own read and write methods, so an unknown key is ignored or gives an empty or null result. Limit
 * rules are recomputed on every field change; they hide table cells, or remove tab pages and
 * reinsert them in their registered order.
 */
using System.Reflection;
using System.Windows.Forms;
using ModuBase;
using ModuControl;

namespace ModuViewBind
{
    // 排版绑定基类：按 ViewBind 创建控件，按字段键读写数据
    public abstract class LayoutBind
    {
        /// <summary>
        /// Type full name and assembly of the object passed to SetAssem; the object itself is not
        /// kept.
        /// </summary>
        public class ViewAssem
        {
            public string FullName;
            public Assembly Assem;
        }

        protected class FieldItem
        {
            public FieldBind Field;
            public Control Control;
        }

        private ViewAssem m_Assem = null;
        /// <summary>
        /// Field and control for each key; every per-field call looks up here first.
        /// </summary>
        protected map<string, FieldItem> m_FieldList = new map<string, FieldItem>();
        private map<string, Control> m_ViewList = new map<string, Control>();       //有键的视图
        /// <summary>
        /// Limit rules collected from every registered view.
        /// </summary>
        private vector<ViewBind.LimitMeta> m_LimitList = new vector<ViewBind.LimitMeta>();
        /// <summary>
        /// Required field keys taken from each view's comma-separated NoNull.
        /// </summary>
        private vstring m_NoNull = new vstring();
        /// <summary>
        /// Maps each tracked page to its TabControl; UpLimitShow uses the order of registration to
        /// compute reinsert positions.
        /// </summary>
        private map<TabPage, TabControl> m_PageList = new map<TabPage, TabControl>(); //页签原序

        protected abstract Control CreateView(ViewBind View);

        public void SetAssem(object View)
        {
            m_Assem = new ViewAssem() { FullName = View.GetType().FullName, Assem = View.GetType().Assembly };
        }

        public ViewAssem GetAssem()
        {
            return m_Assem;
        }

        public void Init(Control Panel, ViewBind View)
        {
            Control Layout = CreateView(View);
            AddView(View, Layout);
            Layout.Dock = DockStyle.Fill;
            Panel.Controls.Add(Layout);
            // Applies the limit rules once to the initial field values, because no field has
            // reported a change yet.
            UpLimitShow();
        }

        // 登记视图：键、隐藏字段、限制显示、非空与页签选中回调
        protected void AddView(ViewBind View, Control Control)
        {
            // Only keyed views can be targeted by limit rules, SetGroupVisibility, SelectedTabView
            // and SetBadgeData.
            if (View.Kay != "") m_ViewList.Add(View.Kay, Control);
            // Each hidden key gets a FieldEdit control that is never placed in the layout, so its
            // value still travels through SetData and GetData.
            foreach (string Kay in View.HiddenList) CreateControl(new FieldEdit("", Kay));
            m_LimitList.AddRange(View.LimitList);
            m_NoNull.AddRange(sys.separ(View.NoNull, ','));
            // A view is tracked as a page only if its control already sits directly on a TabPage
            // inside a TabControl.
            TabPage Page = Control.Parent as TabPage;
            TabControl Tab = Page == null ? null : Page.Parent as TabControl;
            if (Tab == null) return;
            m_PageList.Add(Page, Tab);
            // The callback fires only when this view's page becomes the selected tab.
            if (View.TabPageSelected != null) Tab.SelectedIndexChanged += (s, e) => { if (Tab.SelectedTab == Page) View.TabPageSelected(this); };
        }

        // 按字段值重算限制显示；页签整页移出或放回
        public void UpLimitShow()
        {
            foreach (ViewBind.LimitMeta Limit in m_LimitList.each())
            {
                // Targets are shown when the controlling field's current value is in the rule's
                // value list. For example, values {1} with a field value of "0" hides them.
                bool Show = Limit.Values.find(GetFieldValue(Limit.Field));
                foreach (string Kay in Limit.Kays)
                {
                    // A target key can name a view or a field, and the view wins when both exist.
                    Control Item = m_ViewList.Get(Kay, GetFieldControl(Kay));
                    if (Item == null) continue;
                    TabPage Page = Item.Parent as TabPage;
                    // Anything that is not a tracked tab page is shown or hidden together with its
                    // table cell.
                    if (Page == null || !m_PageList.find(Page)) { ShowCell(Item, Show); continue; }
                    TabControl Tab = m_PageList[Page];
                    if (!Show) Tab.TabPages.Remove(Page);
                    else if (!Tab.TabPages.Contains(Page))
                    {
                        int Index = 0;
                        // The index counts the tracked pages registered before this one that are
                        // still in this TabControl. For example, with pages A, B and C and both A
                        // and C removed, C goes back at index 1, after B.
                        foreach (var Other in m_PageList.each()) { if (Other.Key == Page) break; if (Tab.TabPages.Contains(Other.Key)) Index++; }
                        Tab.TabPages.Insert(Index, Page);
                    }
                    if (Tab.SelectedTab != null) Tab.SelectedTab.Show();   //Mono：选中页移出或放回后，顶上的选中页不显示
                }
            }
        }

        // 字段连同标题所在的格
        private void ShowCell(Control Item, bool Show)
        {
            while (Item.Parent != null && !(Item.Parent is TableLayoutPanel)) Item = Item.Parent;
            // Climbs to the child directly inside the nearest TableLayoutPanel so the title cell
            // hides too. With no such ancestor, the top-most parent is hidden.
            Item.Visible = Show;
        }

        // 检查非空字段，Error 为提示
        public bool VerifyData(out string Error)
        {
            Error = "";
            foreach (string Kay in m_NoNull)
            {
                // Keys with no registered field are skipped. The first empty field stops the
                // check, so Error names only one field.
                if (!m_FieldList.find(Kay) || GetFieldValue(Kay) != "") continue;
                Error = m_FieldList[Kay].Field.Name.Trim() + " 不能为空！";
                return false;
            }
            return true;
        }

        // 字段控件所带的数据对象（表格、树等）
        private T GetFieldTag<T>(string Kay) where T : class
        {
            Control Item = GetFieldControl(Kay);
            // Null when the key is unknown or the Tag holds another type, for example asking for a
            // ListViewData on a tree field.
            return Item == null ? null : Item.Tag as T;
        }

        public ListViewData GetFieldListView(string Kay)
        {
            return GetFieldTag<ListViewData>(Kay);
        }

        public VListViewData GetFieldVListView(string Kay)
        {
            return GetFieldTag<VListViewData>(Kay);
        }

        public TreeViewData GetFieldTreeView(string Kay)
        {
            return GetFieldTag<TreeViewData>(Kay);
        }

        public ExplorerViewData GetFieldExplorerView(string Kay)
        {
            return GetFieldTag<ExplorerViewData>(Kay);
        }

        public PivotViewData GetFieldPivotView(string Kay)
        {
            return GetFieldTag<PivotViewData>(Kay);
        }

        public TileViewData GetFieldTileView(string Kay)
        {
            return GetFieldTag<TileViewData>(Kay);
        }

        public TileBoxData GetFieldTileBox(string Kay)
        {
            return GetFieldTag<TileBoxData>(Kay);
        }

        // 字段整体可用（Data 为字段的分项，这里的字段都不分项）
        public void SetFieldEnabled(string Kay, vstring Data, bool Enabled)
        {
            SetEnable(Kay, Enabled);
        }

        public void SetEnable(string Kay, bool Enable)
        {
            Control Item = GetFieldControl(Kay);
            // Unknown keys are ignored.
            if (Item != null) Item.Enabled = Enable;
        }

        // 字段连同标题显示或隐藏
        public void SetVisibility(string Kay, bool Visibility)
        {
            Control Item = GetFieldControl(Kay);
            if (Item != null) ShowCell(Item, Visibility);
        }

        // 有键的分组视图显示或隐藏
        public void SetGroupVisibility(string Kay, bool Visibility)
        {
            Control Item = m_ViewList.Get(Kay, null);
            if (Item != null) ShowCell(Item, Visibility);
        }

        // 字段所在的整行显示或隐藏
        public void SetRowVisibility(string Kay, bool Visibility)
        {
            Control Item = GetFieldControl(Kay);
            while (Item != null && !(Item is TableLayoutPanel)) Item = Item.Parent;
            // Item ends at the nearest TableLayoutPanel containing the field, so every field on
            // that panel is hidden or shown with it.
            if (Item != null) Item.Visible = Visibility;
        }

        // 选中键为 Kay 的视图所在页签
        public void SelectedTabView(string Kay)
        {
            Control Item = m_ViewList.Get(Kay, null);
            TabPage Page = Item == null ? null : Item.Parent as TabPage;
            // Only tracked tab pages can be selected; any other key does nothing.
            if (Page != null && m_PageList.find(Page)) m_PageList[Page].SelectedTab = Page;
        }

        // 页签标题后显示数量：键为视图键
        public void SetBadgeData(smap Data)
        {
            foreach (var Item in Data.each())
            {
                Control View = m_ViewList.Get(Item.Key, null);
                TabPage Page = View == null ? null : View.Parent as TabPage;
                // Text before the first '(' is kept, so repeated calls replace the count instead
                // of stacking. For example, "Items(3)" with value "5" becomes "Items(5)", and an
                // empty value leaves "Items".
                if (Page != null) Page.Text = Page.Text.Split('(')[0] + (Item.Value == "" ? "" : "(" + Item.Value + ")");
            }
        }

        // 创建字段控件并登记
        protected Control CreateControl(FieldBind Field)
        {
            Control Control = Field.CreateField(this);
            // Hidden keys from AddView are registered here too, so they behave like any other
            // field.
            m_FieldList.Add(Field.Kay, new FieldItem() { Field = Field, Control = Control });
            return Control;
        }

        public Control GetFieldControl(string Kay)
        {
            return m_FieldList.find(Kay) ? m_FieldList[Kay].Control : null;
        }

        public string GetFieldValue(string Kay)
        {
            if (!m_FieldList.find(Kay)) return "";
            FieldItem Item = m_FieldList[Kay];
            // Calls the field's own GetControlData directly, so NoData fields are also asked,
            // unlike in GetData.
            return Item.Field.GetControlData(this, Item.Control)[Kay];
        }

        public void SetFieldValue(string Kay, string Value)
        {
            if (!m_FieldList.find(Kay)) return;
            FieldItem Item = m_FieldList[Kay];
            // Wraps the single value in a one-key map so it takes the field's normal load path,
            // including its change reporting.
            Item.Field.SetControlData(this, Item.Control, new smap(Kay, Value));
        }

        public void SetFieldData(string Kay, smap Data)
        {
            if (!m_FieldList.find(Kay)) return;
            FieldItem Item = m_FieldList[Kay];
            // What Data means depends on the field: new options for the combo fields, and the same
            // map as SetControlData for the rest.
            Item.Field.SetFieldData(this, Item.Control, Data);
        }

        public vmap GetFieldSource(string Kay)
        {
            // Returns null, not an empty table, for an unknown key.
            if (!m_FieldList.find(Kay)) return null;
            FieldItem Item = m_FieldList[Kay];
            return Item.Field.GetControlSource(this, Item.Control);
        }

        public void SetFieldSource(string Kay, vmap Data)
        {
            if (!m_FieldList.find(Kay)) return;
            FieldItem Item = m_FieldList[Kay];
            Item.Field.SetControlSource(this, Item.Control, Data);
        }

        public void EmptyData()
        {
            smap Data = new smap();
            // Every key, including hidden and NoData fields, gets an empty string so that each
            // field's load path resets it. For example, a FieldCheck ends up unchecked because ""
            // is neither "1" nor "true".
            foreach (var Item in m_FieldList.each()) Data.Add(Item.Key, "");
            SetData(Data);
        }

        public void SetData(smap Data)
        {
            // Each field shown picks its own key from the whole map and leaves its control
            // unchanged when that key is absent.
            foreach (var Item in m_FieldList.each()) Item.Value.Field.SetControlData(this, Item.Value.Control, Data);
        }

        public smap GetData()
        {
            smap Result = new smap();
            foreach (var Item in m_FieldList.each())
            {
                // NoData fields are left out, and every other field's map is added to the result.
                if (!Item.Value.Field.NoData) Result.Add(Item.Value.Field.GetControlData(this, Item.Value.Control));
            }
            return Result;
        }

        public void Dispose()
        {
            // Releases the disposables each field registered through AddDispose.
            foreach (var Item in m_FieldList.each()) Item.Value.Field.Dispose();
        }
    }
}
