/*
 * Edit dialog that lays out a ViewBind with LayoutViewBind inside a body panel and forwards all
 * data access to that layout. The base dialog's Confirm hook is set to OnConfirm, which first runs
 * the layout's VerifyData and shows a toast on failure, then runs the optional check given to
 * SetConfirmtCall. The getters and setters act on the fields built by Init.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ModuBase;
using ModuControl;
using ModuViewBind;
using ModuViewBox;

namespace ModuViewForm
{
    // 简单编辑对话框：按 ViewBind 排版，确定前调 SetConfirmtCall 的检查
    public class FormSimpEdit : DialogForm
    {
        private LayoutViewBind m_Layout = new LayoutViewBind();
        private Func<bool> m_Confirm;

        public FormSimpEdit(string Title) : base(Title, 500, 400)
        {
            // The hook is wired in the constructor, so it applies no matter when Init or
            // SetConfirmtCall is called.
            Confirm = OnConfirm;
        }

        public void Init(ViewBind View)
        {
            Panel Body = new Panel();
            AddView(Body);
            m_Layout.Init(Body, View);
        }

        public void SetViewSize(int Width, int Height)
        {
            ClientSize = new Size(Width, Height);
        }

        public void SetConfirmtCall(Func<bool> Call)
        {
            m_Confirm = Call;
        }

        // 先查非空字段，再调检查
        private bool OnConfirm()
        {
            string Err;
            // ToastView.Show returns false, so a failed verification shows the message and rejects
            // the confirm.
            if (!m_Layout.VerifyData(out Err)) return ToastView.Show(this, Err);
            // With no check set, passing verification is enough.
            return m_Confirm == null || m_Confirm();
        }

        public void HideWind(bool IsOk)
        {
            // Setting DialogResult closes the dialog when it is shown modally.
            DialogResult = IsOk ? DialogResult.OK : DialogResult.Cancel;
        }

        public LayoutBind GetLayoutBind()
        {
            return m_Layout;
        }

        public smap GetData()
        {
            return m_Layout.GetData();
        }

        public void SetData(smap Data)
        {
            m_Layout.SetData(Data);
        }

        public string GetFieldValue(string Kay)
        {
            return m_Layout.GetFieldValue(Kay);
        }

        public void SetFieldData(string Kay, smap Data)
        {
            m_Layout.SetFieldData(Kay, Data);
        }

        public ListViewData GetListView(string Kay)
        {
            return m_Layout.GetFieldListView(Kay);
        }

        public VListViewData GetVListView(string Kay)
        {
            return m_Layout.GetFieldVListView(Kay);
        }

        public TreeViewData GetTreeView(string Kay)
        {
            return m_Layout.GetFieldTreeView(Kay);
        }
    }
}
