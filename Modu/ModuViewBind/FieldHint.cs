/*
 * Gray, left-aligned label that shows fixed text. It is NoData, so it adds nothing to GetData and
 * ignores SetData.
 */
using System.Windows.Forms;

namespace ModuViewBind
{
    // 提示文字
    public class FieldHint : FieldBind
    {
        private string m_Text;

        public FieldHint(string Name, string Kay, string Text)
        {
            this.Name = Name;
            this.Kay = Kay;
            NoData = true;
            m_Text = Text;
        }

        public override Control CreateField(LayoutBind Bind)
        {
            return new Label() { Text = m_Text, ForeColor = System.Drawing.Color.Gray, TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
        }
    }
}
