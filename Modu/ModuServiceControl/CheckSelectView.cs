/*
 * Base for multi-check pickers. A subclass supplies the rows through LoadData, which is called on
 * first use and then cached. The checked keys live in m_Check and can come from rows, from the
 * dialog or from comma-separated editor text. GetText turns the keys back into names.
 */
using ModuBase;
using ModuControl;
using ModuViewBind;

namespace ModuServiceControl
{
    // 勾选选择器：弹窗勾选多项；也作按钮编辑器，值为逗号分隔的键
    public abstract class CheckSelectView : IFieldEditor
    {
        private string m_Title;
        private string m_Kay;
        private smap m_Column;
        private vmap m_Data = null;
        private vstring m_Check = new vstring();

        // Column 首列为键列，末列为名称列
        protected CheckSelectView(string Title, smap Column)
        {
            m_Title = Title;
            m_Column = Column;
            // The key is the first column's key, and GetText takes names from the last column.
            m_Kay = Column.GetKay().GetTop();
        }

        // 可选的行
        protected abstract vmap LoadData();

        private vmap GetList()
        {
            if (m_Data == null) m_Data = LoadData();
            return m_Data;
        }

        public void SetCheckData(vmap Data)
        {
            m_Check = Data.Tovstring(m_Kay);
        }

        public bool Show()
        {
            using (PopupSelect Form = new PopupSelect(m_Title, GetList(), m_Column, m_Kay, true))
            {
                Form.Value = m_Check;
                if (!Form.ShowWind()) return false;
                m_Check = Form.Value;
                return true;
            }
        }

        // 勾选的行，只留 Fields 列
        public vmap GetCheckData(string Fields)
        {
            // Rows keep the loaded order, not the order in which keys were checked.
            return GetList().Where(s => m_Check.find(s[m_Kay])).CutKay(Fields);
        }

        public string ShowEdit(string Value)
        {
            m_Check = sys.separ(Value, ',');
            // Returns null on cancel. m_Check then already holds the keys parsed from Value.
            return Show() ? m_Check.ToStr(",") : null;
        }

        public string GetText(string Value)
        {
            smap Name = GetList().Tosmap(m_Kay, m_Column.GetKay().GetLast());
            // A key with no matching row shows as the key itself. For example, "1,99" with only
            // row 1 present gives "1号,99".
            return sys.separ(Value, ',').Tosmap(s => s, s => Name.Get(s, s)).GetValue().ToStr(",");
        }
    }
}
