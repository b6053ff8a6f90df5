/*
 * Runs a modal dialog that takes its connection and owner window from the view or box that opens
 * it.
 */
using System.Windows.Forms;
using ModuData;
using ModuViewForm;

namespace ModuServiceView
{
    // 模态对话框：Show 创建 FormSimpEdit 并以 AddDialog 弹出
    public abstract class BaseBox
    {
        public ConnectManag m_Connect;
        private IWin32Window m_Owner;
        private Form m_Form;

        protected abstract bool Show();

        public bool Show(BaseView Owner)
        {
            m_Connect = Owner.m_Connect;
            m_Owner = Owner;
            return Show();
        }

        /// <summary>
        /// The parent's form is set only once the parent has called AddDialog, so open nested boxes
        /// while the parent's dialog is showing.
        /// </summary>
        public bool Show(BaseBox Owner)
        {
            m_Connect = Owner.m_Connect;
            m_Owner = Owner.m_Form;
            return Show();
        }

        protected bool AddDialog(FormSimpEdit Form)
        {
            m_Form = Form;
            return Form.ShowWind(m_Owner);
        }
    }
}
