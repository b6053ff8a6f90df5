/*
 * Shows a PopupSelect over Data, keyed by the key GetTop takes from Column, with several rows
 * checkable. init must come before ShowWind; after a confirmed dialog GetCheckData gives the Data
 * rows whose key is in the popup's Value, while a cancel keeps the previous result, empty at
 * first.
 */
using ModuBase;
using ModuControl;

namespace ModuViewForm
{
    // 勾选对话框：按首列为键勾选多行；没有用户操作时不弹，返回 false
    public class FormViewSelect
    {
        private string m_Title;
        private smap m_Column;
        private vmap m_Data;
        private vmap m_Check = new vmap();

        public FormViewSelect(string Title)
        {
            m_Title = Title;
        }

        public void init(smap Column, vmap Data)
        {
            m_Column = Column;
            m_Data = Data;
        }

        public bool ShowWind()
        {
            string Kay = m_Column.GetKay().GetTop();
            using (PopupSelect Form = new PopupSelect(m_Title, m_Data, m_Column, Kay, true))
            {
                if (!Form.ShowWind()) return false;
                m_Check = m_Data.Where(s => Form.Value.find(s[Kay]));
                return true;
            }
        }

        public vmap GetCheckData()
        {
            return m_Check;
        }
    }
}
