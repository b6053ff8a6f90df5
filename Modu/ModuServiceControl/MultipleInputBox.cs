/*
 * Shows a dialog laid out from a ViewBind and keeps what was entered. Call Show first, then read
 * GetInput.
 */
using System.Windows.Forms;
using ModuBase;
using ModuControl;
using ModuServiceView;
using ModuViewBind;

namespace ModuServiceControl
{
    // 输入对话框：按 ViewBind 输入一组值
    public class MultipleInputBox
    {
        private string m_Title;
        private ViewBind m_View;
        private smap m_Input = new smap();

        public MultipleInputBox(string Title, ViewBind View)
        {
            m_Title = Title;
            m_View = View;
        }

        public bool Show(BaseView Owner)
        {
            LayoutViewBind Bind = new LayoutViewBind();
            // The height grows with the line count at 36 per line plus 48. For example, 3 lines
            // give 156.
            using (DialogForm Form = new DialogForm(m_Title, 400, m_View.LineList.size() * 36 + 48))
            {
                Panel Body = new Panel();
                Form.AddView(Body);
                Bind.Init(Body, m_View);
                if (!Form.ShowWind(Owner)) return false;
                // Input is replaced only when the dialog is confirmed, so on cancel GetInput
                // returns the earlier values.
                m_Input = Bind.GetData();
                return true;
            }
        }

        public smap GetInput()
        {
            return m_Input;
        }
    }
}
