/*
 * Builds a ToolStrip whose items are added through MenuGroup objects. Every item is registered by
 * key in m_Item, and input items (combo, date, memo) are also registered in m_Value with the inner
 * control that holds their value. GetMenuValue reads values back by key, mapping combo selections
 * to keys and dates to yyyy-MM-dd text, and SetMenuValue writes them the other way. A separator is
 * inserted before a new group only when the strip already has items.
 */
using System;
using System.Windows.Forms;
using ModuBase;

namespace ModuViewBind
{
    // 菜单绑定：工具栏上分组的按钮与取值项（下拉、日期、备注）
    public class MenuBind
    {
        public enum MenuImg
        {
            Accept,
            Add,
            Apply,
            /// <summary>
            /// The lower-case names are aliases that share the values of Apply and Save.
            /// </summary>
            apply = Apply,
            Change,
            Config,
            Edit,
            Export,
            FileRead,
            Go,
            Import,
            Money,
            Ok,
            Open,
            OrderNew,
            Query,
            Return,
            Save,
            save = Save,
            SwitchStyle,
            WareInto,
            XL,
        }

        // 菜单分组
        public class MenuGroup
        {
            private MenuBind m_Bind;

            public MenuGroup(MenuBind Bind)
            {
                m_Bind = Bind;
            }

            public void AddItem(string Title, string Kay, MenuImg Img, Action<string> Click)
            {
                ToolStripButton Item = new ToolStripButton(Title);
                // The handler passes the item's key, so one callback can serve several buttons.
                Item.Click += (s, e) => Click(Kay);
                m_Bind.AddItem(Kay, Item);
            }

            // 下拉按钮，回调的值为所点项的键，GetMenuValue 取最近所点项的键
            public void AddListItem(string Title, string Kay, smap Items, MenuImg Img, Action<string> Click)
            {
                ToolStripDropDownButton Item = new ToolStripDropDownButton(Title);
                foreach (var Pair in Items.each())
                {
                    string Sub = Pair.Key;
                    // Each handler stores its own sub-key in the button's Tag before the callback,
                    // which is how GetMenuValue reports the last clicked entry.
                    Item.DropDownItems.Add(Pair.Value, null, (s, e) => { Item.Tag = Sub; Click(Sub); });
                }
                m_Bind.AddItem(Kay, Item);
            }

            public void AddComboBox(string Title, string Kay, smap Items, Action<string> Changed = null)
            {
                ToolStripComboBox Item = new ToolStripComboBox() { DropDownStyle = ComboBoxStyle.DropDownList };
                Item.Items.AddRange(Items.GetValue().ToArray());
                // The key list goes in the inner ComboBox's Tag in the same order as the display
                // texts, so a selected index maps back to its key.
                Item.ComboBox.Tag = Items.GetKay();
                // The callback receives the selected key, not the display text.
                if (Changed != null) Item.SelectedIndexChanged += (s, e) => Changed(m_Bind.GetMenuValue(Kay));
                // The inner ComboBox is registered as the value control so GetMenuValue's ComboBox
                // test matches it.
                m_Bind.AddValue(Title, Kay, Item, Item.ComboBox);
            }

            public void AddDate(string Title, string Kay)
            {
                DateTimePicker Date = new DateTimePicker() { Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd", Width = 110 };
                m_Bind.AddValue(Title, Kay, new ToolStripControlHost(Date), Date);
            }

            public void AddMemo(string Title, string Kay)
            {
                ToolStripTextBox Item = new ToolStripTextBox() { Width = 200 };
                m_Bind.AddValue(Title, Kay, Item, Item.TextBox);
            }
        }

        private ToolStrip m_Tool = new ToolStrip() { GripStyle = ToolStripGripStyle.Hidden };
        private map<string, ToolStripItem> m_Item = new map<string, ToolStripItem>();
        private map<string, Control> m_Value = new map<string, Control>();

        public ToolStrip GetControl()
        {
            return m_Tool;
        }

        public MenuGroup AddMenuGroup(string Name)
        {
            // Separators go only between groups, never before the first one.
            if (m_Tool.Items.Count > 0) m_Tool.Items.Add(new ToolStripSeparator());
            return new MenuGroup(this);
        }

        public smap GetMenuValue()
        {
            smap Result = new smap();
            foreach (var Item in m_Value.each()) Result.Add(Item.Key, GetMenuValue(Item.Key));
            return Result;
        }

        public string GetMenuValue(string Kay)
        {
            Control Item = m_Value.Get(Kay, null);
            // For example, with keys ["a","b"] and the second entry selected, the result is "b";
            // with no selection it is "".
            if (Item is ComboBox) return ((ComboBox)Item).SelectedIndex < 0 ? "" : ((vstring)Item.Tag)[((ComboBox)Item).SelectedIndex];
            if (Item is DateTimePicker) return ((DateTimePicker)Item).Value.ToString("yyyy-MM-dd");
            // Plain and drop-down buttons exist only in m_Item. A drop-down returns its last
            // clicked sub-key, and a button with no string Tag returns "". An unknown key also
            // gives "".
            if (Item == null && m_Item.find(Kay)) return m_Item[Kay].Tag as string ?? "";
            return Item == null ? "" : Item.Text;
        }

        public void SetMenuValue(smap Data)
        {
            foreach (var Item in m_Value.each())
            {
                // Keys missing from Data leave their controls unchanged.
                if (!Data.find(Item.Key)) continue;
                string Value = Data[Item.Key];
                // The combo index is found by looking the value up in the key list kept in Tag.
                if (Item.Value is ComboBox) ((ComboBox)Item.Value).SelectedIndex = ((vstring)Item.Value.Tag).IndexOf(Value);
                else if (Item.Value is DateTimePicker) ((DateTimePicker)Item.Value).Value = sys._DateTime(Value);
                else Item.Value.Text = Value;
            }
        }

        public void SetMenuEnabled(string Kay, bool Enabled)
        {
            // Unknown keys are ignored.
            if (m_Item.find(Kay)) m_Item[Kay].Enabled = Enabled;
        }

        private void AddItem(string Kay, ToolStripItem Item)
        {
            m_Item.Add(Kay, Item);
            m_Tool.Items.Add(Item);
        }

        private void AddValue(string Title, string Kay, ToolStripItem Item, Control Value)
        {
            // An empty title adds no label.
            if (Title != "") m_Tool.Items.Add(new ToolStripLabel(Title));
            m_Value.Add(Kay, Value);
            AddItem(Kay, Item);
        }
    }
}
