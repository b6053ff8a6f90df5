/*
 * Editable drop-down. The list offers the given recent values, the text starts at the initial
 * value, and whatever text is shown is the field value. Every text change, from typing or from a
 * load that changes the text, goes straight to OnChanged without comparing against the previous
 * value.
 */
using System.Windows.Forms;
using ModuBase;

namespace ModuViewBind
{
    // 可输入的下拉文本：Items 为常用值，Value 为初值
    public class FieldMruEdit : FieldBind
    {
        private vstring m_Items;
        private string m_Value;

        public FieldMruEdit(string Name, string Kay, vstring Items, string Value)
        {
            this.Name = Name;
            this.Kay = Kay;
            m_Items = Items;
            m_Value = Value;
        }

        public override Control CreateField(LayoutBind Bind)
        {
            ComboBox Combo = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDown, Text = m_Value };
            Combo.Items.AddRange(m_Items.ToArray());
            Combo.TextChanged += (s, e) => OnChanged(Bind, Combo.Text);
            return Combo;
        }

        public override void SetControlData(LayoutBind Bind, Control control, smap data)
        {
            if (data.find(Kay)) control.Text = data[Kay];
        }

        public override smap GetControlData(LayoutBind Bind, Control control)
        {
            return new smap(Kay, control.Text);
        }
    }
}
