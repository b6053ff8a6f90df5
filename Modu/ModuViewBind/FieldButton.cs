/*
 * Button field backed by a plain Button; a click calls the handler with the owning layout. The
 * public constructors use their Name argument as the button text. The Name field stays empty
 * unless the ItemStyle overload sets it to the label. As a NoData field it adds nothing to
 * GetData.
 */
using System;
using System.Windows.Forms;

namespace ModuViewBind
{
    // 按钮字段：标题为按钮文字，ItemStyle.Label 为左侧标签
    public class FieldButton : FieldBind
    {
        public class ItemStyle
        {
            public string Label { get; set; } = "";
        }

        private string m_Text;
        private Action<LayoutBind> m_Click;

        private FieldButton(string Text, string Kay)
        {
            m_Text = Text;
            this.Kay = Kay;
            NoData = true;
        }

        public FieldButton(string Name, string Kay, Action<FieldEvent> Click) : this(Name, Kay)
        {
            m_Click = Bind => Click(new FieldEvent(Bind, Kay));
        }

        public FieldButton(string Name, string Kay, Action<string> Click) : this(Name, Kay)
        {
            // This overload ignores the layout and passes only the key.
            m_Click = Bind => Click(Kay);
        }

        public FieldButton(string Name, string Kay, ItemStyle Style, Action<FieldEvent> Click) : this(Name, Kay, Click)
        {
            this.Name = Style.Label;
        }

        public override Control CreateField(LayoutBind Bind)
        {
            Button Item = new Button() { Text = m_Text };
            Item.Click += (s, e) => m_Click(Bind);
            return Item;
        }
    }
}
