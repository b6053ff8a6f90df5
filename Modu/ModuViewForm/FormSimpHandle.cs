/*
 * Lays out one ViewBind as an editable form under a toolbar, with an optional detail view in a box
 * docked right. Init builds the controls and must come before the accessors, which all forward to
 * m_Layout. SetDetailView and SetDetailSource work on the separate m_Detail layout inside the
 * right box.
 */
using System.Windows.Forms;
using ModuBase;
using ModuControl;
using ModuViewBind;
using ModuViewBox;

namespace ModuViewForm
{
    // 单据编辑窗体：上方工具栏，中间按 ViewBind 排版，右侧可有明细视图
    public class FormSimpHandle : UserControl
    {
        private LayoutViewBind m_Layout = new LayoutViewBind();
        private LayoutViewBind m_Detail = new LayoutViewBind();
        /// <summary>
        /// Hidden and 300 px wide until SetDetailView shows it; SetRightWidth only resizes it.
        /// </summary>
        private GroupBox m_Right = new GroupBox() { Dock = DockStyle.Right, Width = 300, Visible = false };

        public FormSimpHandle(string Title)
        {
            Text = Title;
        }

        public void Init(ViewBind View, MenuBind Menu)
        {
            Panel Body = new Panel() { Dock = DockStyle.Fill };
            Control Tool = Menu.GetControl();
            Tool.Dock = DockStyle.Top;
            // WinForms docks from the last-added control back, so the toolbar takes the full top
            // first, the right box fits below it and the body fills what is left.
            Controls.Add(Body);
            Controls.Add(m_Right);
            Controls.Add(Tool);
            m_Layout.Init(Body, View);
        }

        public void SetDetailView(string Title, ViewBind View)
        {
            m_Right.Text = Title;
            m_Right.Visible = true;
            m_Detail.Init(m_Right, View);
        }

        public void SetRightWidth(int Width)
        {
            m_Right.Width = Width;
        }

        public void SetDetailSource(string Kay, vmap Data)
        {
            m_Detail.SetFieldSource(Kay, Data);
        }

        public smap GetData()
        {
            return m_Layout.GetData();
        }

        public void SetData(smap Data)
        {
            m_Layout.SetData(Data);
            m_Layout.UpLimitShow();
        }

        public string GetFieldValue(string Kay)
        {
            return m_Layout.GetFieldValue(Kay);
        }

        public void SetFieldValue(string Kay, string Value)
        {
            m_Layout.SetFieldValue(Kay, Value);
        }

        public void SetFieldSource(string Kay, vmap Data)
        {
            m_Layout.SetFieldSource(Kay, Data);
        }

        public ListViewData GetListView(string Kay)
        {
            return m_Layout.GetFieldListView(Kay);
        }

        public void SetEnable(string Kay, bool Enabled)
        {
            Control Item = m_Layout.GetFieldControl(Kay);
            // A key with no control gives null, and the call then does nothing.
            if (Item != null) Item.Enabled = Enabled;
        }

        // 检查非空字段，不通过时提示
        public bool VerifyData()
        {
            string Err;
            // When checking passes, the toast is skipped by short-circuit and the result is true;
            // otherwise the result is whatever ToastView.Show returns.
            return m_Layout.VerifyData(out Err) || ToastView.Show(this, Err);
        }
    }
}
