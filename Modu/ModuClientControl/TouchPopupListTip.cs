/*
 * A PopupView with a list that fills the popup, used for suggestions under an input. SetData loads
 * rows and focuses the first. MovePrev and MoveNext move focus by one row and stop at the ends.
 */
using System;
using ModuBase;
using ModuClientView;
using ModuControl;

namespace ModuClientControl
{
    // 输入框下方的提示列表：上下键移动选中行
    public class TouchPopupListTip : PopupView
    {
        private ListViewData m_List = new ListViewData();

        public TouchPopupListTip(smap Column, Action<string, ListViewData> OnCreate)
        {
            m_List.InstColumn(Column);
            // OnCreate receives an empty string and the list, so the caller can set the list up
            // before it is added to the form.
            OnCreate("", m_List);
            m_List.GetControl().Dock = System.Windows.Forms.DockStyle.Fill;
            m_Form.Controls.Add(m_List.GetControl());
        }

        public void SetData(vmap Data)
        {
            m_List.SetData(Data);
            if (Data.size() > 0) m_List.SetRowFocused(0);
        }

        public int GetDataSize()
        {
            return m_List.GetData().size();
        }

        public int GetSelectRow()
        {
            smap Select = m_List.GetSelected();
            // The row is found by comparing all values joined with ",", so of two rows with
            // identical values the first is returned. Gives -1 when nothing is selected.
            return Select == null ? -1 : m_List.GetData().FindIndex(s => s.GetValue().ToStr(",") == Select.GetValue().ToStr(","));
        }

        public smap GetSelect()
        {
            return m_List.GetSelected();
        }

        public void MovePrev()
        {
            if (GetSelectRow() > 0) m_List.SetRowFocused(GetSelectRow() - 1);
        }

        public void MoveNext()
        {
            int Row = GetSelectRow();
            // With nothing selected (-1), MoveNext focuses row 0 if there is data, while MovePrev
            // does nothing.
            if (Row + 1 < GetDataSize()) m_List.SetRowFocused(Row + 1);
        }
    }
}
