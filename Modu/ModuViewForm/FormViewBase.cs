/*
 * Abstract table-maintenance view: a subclass supplies the left controls and ShowData, and
 * InitForm adds the Add/Save/Delete toolbar and loads the rows. A selection in the subclass's list
 * or tree calls ShowItem, which rebuilds m_Layout in m_Edit for that row; OnSave and OnDel write
 * through TableBind and reload with UpData. m_EditRow and m_EditKay carry the row under edit
 * across reloads, and an optional DataBindCall adds reading, checking, saving and deleting steps.
 */
using System.Linq;
using System.Windows.Forms;
using ModuBase;
using ModuBind;
using ModuControl;
using ModuViewBind;
using ModuViewBox;

namespace ModuViewForm
{
    // 表维护窗体：左侧行列表，右侧编辑区；按 TableBind 新增、保存、删除，DataBindCall 补充读写
    public abstract class FormViewBase : UserControl
    {
        protected ViewBind m_ViewBind;
        protected TableBind m_TableBind;
        protected MenuBind m_MenuBind;
        protected string m_EditKay = "";        //编辑中行的主键，新增为 ""
        /// <summary>
        /// The row shown in the edit area, null for a new row; OnDel deletes this row and
        /// SetDataBindCall reshows it.
        /// </summary>
        private smap m_EditRow;
        private DataBindCall m_Call;
        private LayoutViewBind m_Layout;
        private Panel m_Edit = new Panel() { Dock = DockStyle.Fill };

        protected FormViewBase(string Title)
        {
            Text = Title;
        }

        // 显示表的行
        protected abstract void ShowData(vmap Data);

        // 建界面：工具栏在上，Left 从左到右排列；View 为 null 时无编辑区，末个 Left 占满
        protected void InitForm(ViewBind View, TableBind Table, MenuBind Menu, params Control[] Left)
        {
            m_ViewBind = View;
            m_TableBind = Table;
            m_MenuBind = Menu ?? new MenuBind();
            MenuBind.MenuGroup Group = m_MenuBind.AddMenuGroup("编辑");
            Group.AddItem("新增", "Add", MenuBind.MenuImg.Add, s => OnAdd());
            // Save is only offered with an edit area, since OnSave reads m_Layout.
            if (View != null) Group.AddItem("保存", "Save", MenuBind.MenuImg.Save, s => OnSave());
            Group.AddItem("删除", "Del", MenuBind.MenuImg.Return, s => OnDel());

            foreach (Control Item in Left) Item.Dock = DockStyle.Left;
            // Without a view there is no edit area and the last Left control takes the remaining
            // space, so Left then needs at least one control.
            if (View != null) Controls.Add(m_Edit);
            else Left[Left.Length - 1].Dock = DockStyle.Fill;
            // Added in reverse so Left[0] ends last in the collection and docks first, at the left
            // edge; e.g. (tree, list) puts the tree at the edge and the list beside it, with
            // m_Edit, added earlier, filling the rest.
            for (int i = Left.Length - 1; i >= 0; i--) Controls.Add(Left[i]);
            Control Tool = m_MenuBind.GetControl();
            Tool.Dock = DockStyle.Top;
            Controls.Add(Tool);

            UpData();
            // m_Layout is still null here unless loading in UpData already reached ShowItem
            // through the subclass's selection callback; the form then opens on a new row.
            if (m_Layout == null) ShowItem(null);
        }

        // 列表列：ColumnView，未设时取首层字段
        protected static smap GetColumn(ViewBind View)
        {
            // An empty ColumnView is filled once with every field key over all lines,
            // comma-joined, skipping null field arrays and null fields, and kept on the view; e.g.
            // fields Code and Name give "Code,Name".
            if (View.ColumnView == "") View.SetColumnView(string.Join(",", View.LineList.SelectMany(s => s.Fields ?? new FieldBind[0]).Where(s => s != null).Select(s => s.Kay)));
            return View.GetColumnView();
        }

        // 列表加上各列，下拉字段的列显示选项名称
        protected static void InstColumn(ListViewData List, ViewBind View)
        {
            List.InstColumn(GetColumn(View));
            foreach (FieldComboBox Field in GetColumn(View).GetKay().Select(s => View.FindField(s)).OfType<FieldComboBox>()) List.SetColumnDisplay(Field.Kay, Field.GetItems());
        }

        // Init 之后设置，已显示的行重新读入
        public void SetDataBindCall(DataBindCall Call)
        {
            m_Call = Call;
            // Reshowing the current row rebuilds the layout, so the new call's Read runs on it.
            ShowItem(m_EditRow);
        }

        public LayoutBind GetLayoutBind()
        {
            return m_Layout;
        }

        // 重读后选回编辑中的行
        protected void ShowList(ListViewData List, vmap Data)
        {
            // Kay is taken before SetData, so the row sought is the one under edit before the
            // reload; a result of -1, e.g. for a deleted row, leaves focus as SetData left it.
            string Kay = m_EditKay;
            List.SetData(Data);
            int Row = List.FindRowData(m_TableBind.Kay, Kay);
            if (Row >= 0) List.SetRowFocused(Row);
        }

        // 重读列表，选回编辑中的行（编辑区随之重读）
        public void UpData()
        {
            ShowData(m_TableBind.GetData());
        }

        // 编辑区显示一行，null 或无主键为新增；每次重建排版
        protected void ShowItem(smap Row)
        {
            if (Row != null && Row[m_TableBind.Kay] == "") Row = null;
            m_EditRow = Row;
            m_EditKay = Row == null ? "" : Row[m_TableBind.Kay];
            // The key is kept even without a view, so deleting and reselection still work when
            // there is no edit area.
            if (m_ViewBind == null) return;
            if (m_Layout != null) m_Layout.Dispose();
            while (m_Edit.Controls.Count > 0) m_Edit.Controls[0].Dispose();
            m_Layout = new LayoutViewBind();
            m_Layout.Init(m_Edit, m_ViewBind);
            m_Layout.SetData(Row ?? NewData());
            if (Row != null && m_Call != null) m_Call.Read(m_Layout);
            m_Layout.UpLimitShow();
        }

        protected virtual smap NewData()
        {
            return new smap();
        }

        protected virtual void OnAdd()
        {
            ShowItem(null);
        }

        private void OnSave()
        {
            string Err;
            smap Data = m_Layout.GetData();
            // Field checks run before the call's Verify; Err comes from whichever failed.
            if (!m_Layout.VerifyData(out Err) || (m_Call != null && m_Call.Verify != null && !m_Call.Verify(m_Layout, Data, out Err)))
            {
                ToastView.Show(this, Err);
                return;
            }
            bool IsSave = m_TableBind.SaveData(Data, m_EditKay, Sql =>
            {
                // Inside the save callback the AutoNo value in Data is copied to the screen before
                // the call's Save; with no call set the callback reports success.
                if (m_TableBind.AutoNo != "") m_Layout.SetFieldValue(m_TableBind.AutoNo, Data[m_TableBind.AutoNo]);
                return m_Call == null || m_Call.Save(m_Layout, Sql);
            });
            if (!IsSave)
            {
                ToastView.Show(this, "保存失败！");
                return;
            }
            m_EditRow = Data;
            // The saved row becomes the one under edit, so UpData reselects it, a new row
            // included.
            m_EditKay = Data[m_TableBind.Kay];
            ToastView.Show(this, "保存成功！");
            UpData();
        }

        private void OnDel()
        {
            smap Row = m_EditRow;
            if (Row == null) return;
            // A row still named in any row's ParentKay column cannot be deleted.
            if (m_TableBind.ParentKay != "" && m_TableBind.GetData(new DBWhere(m_TableBind.ParentKay, Row[m_TableBind.Kay])).size() > 0)
            {
                ToastView.Show(this, "请先删除下级！");
                return;
            }
            if (!MessageView.Confirm("是否删除 " + Row[m_TableBind.NameKay == "" ? m_TableBind.Kay : m_TableBind.NameKay] + " ？")) return;
            if (!m_TableBind.DelData(Row, Sql => m_Call == null || m_Call.Del(Row, Sql)))
            {
                ToastView.Show(this, "删除失败！");
                return;
            }
            ShowItem(null);
            UpData();
        }
    }
}
