/*
 * Drop-down list field over a key→name map: items show the name, and the stored value is the key.
 * The ComboBox Tag holds a pending key. A value set before its option exists is therefore kept,
 * read back by GetValue while nothing is selected, and selected once SetFieldData supplies items
 * that contain it. With DefaultOne, the first item is chosen when the key is not found. The change
 * handler reports to OnChanged only when the key differs from the last one reported.
 */
using System;
using System.Windows.Forms;
using ModuBase;

namespace ModuViewBind
{
    // 下拉字段：选项为 键→名称，值为键；值不在选项中时先记下，选项到来后再选中
    public class FieldComboBox : FieldBind
    {
        public struct ItemStyle
        {
            public bool DefaultOne { get; set; }   //无值时选第一项
        }

        private class Item
        {
            public string Kay;
            public string Name;

            public override string ToString()
            {
                return Name;
            }
        }

        private smap m_Items;
        private ItemStyle m_Style;

        public FieldComboBox(string Name, string Kay, smap Items, Action<FieldEvent, string> Changed = null)
        {
            this.Name = Name;
            this.Kay = Kay;
            m_Items = Items;
            m_Changed = Changed;
        }

        public FieldComboBox(string Name, string Kay, smap Items, ItemStyle Style) : this(Name, Kay, Items)
        {
            m_Style = Style;
        }

        public smap GetItems()
        {
            return m_Items;
        }

        public override Control CreateField(LayoutBind Bind)
        {
            ComboBox Combo = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList, Tag = "" };
            SetItems(Combo, m_Items);
            // Last starts from the value chosen during creation, so a later event that leaves this
            // key in place reports nothing.
            string Last = GetValue(Combo);
            Combo.SelectedIndexChanged += (s, e) =>
            {
                // A real selection overwrites the pending key, so Tag follows the user's choice.
                if (Combo.SelectedItem != null) Combo.Tag = ((Item)Combo.SelectedItem).Kay;
                string Value = GetValue(Combo);
                if (Value != Last) { Last = Value; OnChanged(Bind, Value); }
            };
            return Combo;
        }

        private string GetValue(ComboBox Combo)
        {
            // With nothing selected, the pending key in Tag is the value. For example, "7" loaded
            // before any option with key 7 exists is still returned.
            return Combo.SelectedItem == null ? (string)Combo.Tag : ((Item)Combo.SelectedItem).Kay;
        }

        // 选中值，找不到时留作待选
        private void SetValue(ComboBox Combo, string Value)
        {
            Combo.Tag = Value;
            int Index = -1;
            for (int i = 0; i < Combo.Items.Count; i++) if (((Item)Combo.Items[i]).Kay == Value) Index = i;
            if (Index < 0 && m_Style.DefaultOne && Combo.Items.Count > 0) Index = 0;
            // An index of -1 clears the selection, so GetValue falls back to the pending key just
            // stored in Tag.
            Combo.SelectedIndex = Index;
        }

        private void SetItems(ComboBox Combo, smap Items)
        {
            // The current value is read before clearing, so it is reselected after the options
            // change if its key is still present.
            string Value = GetValue(Combo);
            Combo.Items.Clear();
            foreach (var Pair in Items.each()) Combo.Items.Add(new Item() { Kay = Pair.Key, Name = Pair.Value });
            SetValue(Combo, Value);
        }

        public override void SetControlData(LayoutBind Bind, Control control, smap data)
        {
            if (data.find(Kay)) SetValue((ComboBox)control, data[Kay]);
        }

        public override smap GetControlData(LayoutBind Bind, Control control)
        {
            return new smap(Kay, GetValue((ComboBox)control));
        }

        // 换选项
        public override void SetFieldData(LayoutBind Bind, Control control, smap data)
        {
            // For this field the field data is a new option map, not a value.
            SetItems((ComboBox)control, data);
        }
    }
}
