/*
 * Collects footer field descriptions (plain buttons, primary buttons, combo boxes and tips), each
 * with a key, label, alignment and either a click handler, option data or a text value, then hands
 * the collection out through GetFieldList.
 */
using ModuBase;
using System.Windows.Forms;
using TorteRia;

namespace NorleZo
{
    public class FootViewBind
    {
        public vector<FootFieldMeta> GetFieldList()
        {
            return m_FieldList;
        }

        // mix ------------------------------

        public void AddButton(string Name, string Kay, HtmlEventBase.DelegateClick OnClick, FootAlignType Align= FootAlignType.Left)
        {
            // The constructor takes the key before the name, the reverse of this method's
            // parameter order; Align falls back to Left when omitted.
            m_FieldList.Add(new FootFieldMeta(FootBindType.Button, Kay, Name, Align)
            {
                OnClick = OnClick
            });
        }

        public void AddButtonPrimary(string Name, string Kay, HtmlEventBase.DelegateClick OnClick, FootAlignType Align = FootAlignType.Left)
        {
            // This is identical to AddButton except for the ButtonPrimary type.
            m_FieldList.Add(new FootFieldMeta(FootBindType.ButtonPrimary, Kay, Name, Align)
            {
                OnClick = OnClick
            });
        }

        public void AddComboBox(string Kay, smap Data, HtmlEventBase.DelegateClick OnClick, FootAlignType Align = FootAlignType.Left)
        {
            // A combo box gets an empty name; its choices come from Data.
            m_FieldList.Add(new FootFieldMeta(FootBindType.ComboBox, Kay, "", Align)
            {
                Data = Data, 
                OnClick = OnClick
            });
        }

        public void AddTip(string Name, string Value, FootAlignType Align = FootAlignType.Left)
        {
            // A tip has an empty key and no handler, so only its label and Value are set.
            m_FieldList.Add(new FootFieldMeta(FootBindType.Tip, "", Name, Align)
            {
                Value = Value 
            });
        }

        // private ------
        private vector<FootFieldMeta> m_FieldList = new vector<FootFieldMeta>();
    }
}
