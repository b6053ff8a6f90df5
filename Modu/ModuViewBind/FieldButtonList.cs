/*
 * Row of buttons built from a key→caption map, in the map's order. Each click reports a FieldEvent
 * whose Tag is that button's key. The field is NoData and holds no value.
 */
using System;
using System.Windows.Forms;
using ModuBase;

namespace ModuViewBind
{
    // 一行按钮：回调的 FieldEvent.Tag 为按钮键
    public class FieldButtonList : FieldBind
    {
        private smap m_Buttons;
        private Action<FieldEvent> m_Click;

        public FieldButtonList(string Kay, smap Buttons, Action<FieldEvent> Click)
        {
            this.Kay = Kay;
            NoData = true;
            m_Buttons = Buttons;
            m_Click = Click;
        }

        public override Control CreateField(LayoutBind Bind)
        {
            FlowLayoutPanel Panel = new FlowLayoutPanel() { Height = 30 };
            foreach (var Item in m_Buttons.each())
            {
                // Each click handler captures this button's own key.
                string Kay = Item.Key;
                Button Button = new Button() { Text = Item.Value };
                Button.Click += (s, e) => m_Click(new FieldEvent(Bind, Kay));
                Panel.Controls.Add(Button);
            }
            return Panel;
        }
    }
}
