/*
 * Builds a query bar from a top-down FlowLayoutPanel that holds wrapping line panels, each filled
 * with label-plus-control items. Every item is recorded in m_Items with its type, key and
 * controls. GetData reads one value per key, plus a second value for date ranges, and GetWhere
 * turns those values into a DBWhere. GetControl appends the Query button to the current line, so
 * it belongs after all items have been added.
 */
using System;
using System.Windows.Forms;
using ModuBase;
using ModuServiceControl;

namespace ModuViewBind
{
    // 查询条件栏：按行排列的条件与查询按钮；GetData 取值（日期区间为 Kay 与 Kay+"End"），GetWhere 生成条件
    public class QueryViewBind
    {
        private enum ItemType
        {
            Date,
            Text,
            Combo,
            Select,
        }

        private class ItemMeta
        {
            public ItemType Type;
            public string Kay;
            /// <summary>
            /// All controls of the item, in order. For a date range these are start picker, "至"
            /// label, end picker, and GetData relies on indexes 0 and 2.
            /// </summary>
            public Control[] Control;
            /// <summary>
            /// Set only for select items; when present, it builds the condition instead of AddIn.
            /// </summary>
            public SelectProdExists Exists;
        }

        private FlowLayoutPanel m_Panel = new FlowLayoutPanel() { FlowDirection = FlowDirection.TopDown, AutoSize = true, WrapContents = false };
        /// <summary>
        /// Line that receives new items. It is created lazily and replaced by each AddLine call.
        /// </summary>
        private FlowLayoutPanel m_Line = null;
        private vector<ItemMeta> m_Items = new vector<ItemMeta>();
        private Button m_Query = new Button() { Text = "查询" };

        public QueryViewBind(Action<string> Query)
        {
            // The callback always receives "Query" as its argument.
            m_Query.Click += (s, e) => Query("Query");
        }

        public Control GetControl()
        {
            // With no items yet, a line is created so the button has somewhere to go.
            if (m_Line == null) AddLine();
            m_Line.Controls.Add(m_Query);
            return m_Panel;
        }

        // 日期区间，默认当天
        public void AddDateTime(string Title, string Kay)
        {
            AddItem(ItemType.Date, Title, Kay, null, NewDate(), new Label() { Text = "至", AutoSize = true, Anchor = AnchorStyles.Left }, NewDate());
        }

        public void AddText(string Title, string Kay)
        {
            AddItem(ItemType.Text, Title, Kay, null, new TextBox() { Width = 120 });
        }

        public void AddComboBox(string Title, string Kay, smap Items)
        {
            ComboBox Combo = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList, Tag = Items.GetKay() };
            Combo.Items.AddRange(Items.GetValue().ToArray());
            // Starts on the entry whose key is "", if there is one. GetWhere skips empty values,
            // so that entry adds no filter.
            Combo.SelectedIndex = Items.GetKay().IndexOf("");
            AddItem(ItemType.Combo, Title, Kay, null, Combo);
        }

        // 选择列表，值为逗号分隔的键；Exists 时按明细表中存在这些键的单据过滤
        public void AddSelectList(string Title, string Kay, IFieldEditor Editor, SelectProdExists Exists = null)
        {
            // Only the editor's ShowEdit and GetText are used, passed in as delegates.
            AddItem(ItemType.Select, Title, Kay, Exists, new ButtonEditBox(Editor.ShowEdit, Editor.GetText) { Width = 180 });
        }

        public void AddLine()
        {
            // Items added after this call go to the new line.
            m_Line = new FlowLayoutPanel() { AutoSize = true, WrapContents = true };
            m_Panel.Controls.Add(m_Line);
        }

        public smap GetData()
        {
            smap Result = new smap();
            foreach (ItemMeta Item in m_Items.each())
            {
                Result.Add(Item.Kay, GetValue(Item.Control[0]));
                // For example, key "Date" yields entries "Date" and "DateEnd".
                if (Item.Type == ItemType.Date) Result.Add(Item.Kay + "End", GetValue(Item.Control[2]));
            }
            return Result;
        }

        public DBWhere GetWhere()
        {
            DBWhere Where = new DBWhere();
            smap Data = GetData();
            foreach (ItemMeta Item in m_Items.each())
            {
                string Value = Data[Item.Kay];
                // A date range always adds a condition, even when left at its default. The end
                // text gets " 23:59:59" so records on the end day are included.
                if (Item.Type == ItemType.Date) Where.Add(Item.Kay, Value, Data[Item.Kay + "End"] + " 23:59:59");
                else if (Value == "") continue;
                else if (Item.Type == ItemType.Text) Where.AddLike(Item.Kay, Value);
                else if (Item.Type == ItemType.Combo) Where.Add(Item.Kay, Value);
                else if (Item.Exists != null) Item.Exists.AddWhere(Where, sys.separ(Value, ','));
                else Where.AddIn(Item.Kay, Value);
            }
            return Where;
        }

        private DateTimePicker NewDate()
        {
            return new DateTimePicker() { Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd", Width = 110 };
        }

        private string GetValue(Control Item)
        {
            if (Item is DateTimePicker) return ((DateTimePicker)Item).Value.ToString("yyyy-MM-dd");
            if (Item is ComboBox) return ((ComboBox)Item).SelectedIndex < 0 ? "" : ((vstring)Item.Tag)[((ComboBox)Item).SelectedIndex];
            if (Item is ButtonEditBox) return ((ButtonEditBox)Item).Value;
            // Text values are trimmed, so whitespace-only input counts as empty and adds no
            // condition.
            return Item.Text.Trim();
        }

        private void AddItem(ItemType Type, string Title, string Kay, SelectProdExists Exists, params Control[] Controls)
        {
            // The first item creates the first line if none exists yet.
            if (m_Line == null) AddLine();
            m_Line.Controls.Add(new Label() { Text = Title, AutoSize = true, Anchor = AnchorStyles.Left });
            m_Line.Controls.AddRange(Controls);
            m_Items.Add(new ItemMeta() { Type = Type, Kay = Kay, Control = Controls, Exists = Exists });
        }
    }
}
