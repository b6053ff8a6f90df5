// DevExpress 替身：HTML 弹出内容——在给定屏幕位置的无边框窗体中显示 HtmlContentControl 的绘制；非模态时点到拥有者窗体即关闭
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Html;

namespace DevExpress.XtraEditors
{
    public class HtmlContentPopup : Component, IMessageFilter
    {
        private readonly HtmlContentControl m_View = new HtmlContentControl { Dock = DockStyle.Fill };
        private Form m_Form;
        private Form m_Owner;

        // 元素范围换算为屏幕坐标（弹出窗不是调用方的控件）
        public HtmlContentPopup()
        {
            m_View.ElementMouseClick += (s, e) => ElementMouseClick?.Invoke(this, new DxHtmlElementMouseEventArgs(e.Element, m_View.RectangleToScreen(e.Bounds)));
        }

        public HtmlTemplate HtmlTemplate => m_View.HtmlTemplate;
        public SvgImageCollection HtmlImages { get => m_View.HtmlImages; set => m_View.HtmlImages = value; }
        public object DataContext { get => m_View.DataContext; set => m_View.DataContext = value; }
        public event DxHtmlElementMouseEventHandler ElementMouseClick;

        public void RefreshDataContext() => m_View.RefreshDataContext();

        public void Show(Control Owner, Rectangle Bounds)
        {
            Form Popup = Prepare(Bounds), OwnerForm = Owner?.FindForm();
            if (Popup.Visible) return;
            if (OwnerForm != null) Popup.Show(OwnerForm);
            else Popup.Show();
            m_Owner = OwnerForm;
            Application.AddMessageFilter(this);
        }

        public DialogResult ShowDialog(Control Owner, Rectangle Bounds)
        {
            Form Popup = Prepare(Bounds), OwnerForm = Owner?.FindForm();
            return OwnerForm != null ? Popup.ShowDialog(OwnerForm) : Popup.ShowDialog();
        }

        public void Close(DialogResult Result)
        {
            if (m_Form == null) return;
            m_Form.DialogResult = Result;
            if (!m_Form.Modal) m_Form.Hide();
            Application.RemoveMessageFilter(this);
        }

        // 鼠标在拥有者窗体上按下（弹出窗外；其上另有模态对话框时不算）
        bool IMessageFilter.PreFilterMessage(ref Message Msg)
        {
            if (FlyoutPanel.IsOwnerClick(Msg, m_Owner)) Close(DialogResult.Cancel);
            return false;
        }

        private Form Prepare(Rectangle Bounds)
        {
            if (m_Form == null)
            {
                m_Form = new Form { FormBorderStyle = FormBorderStyle.None, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual };
                m_Form.Controls.Add(m_View);
            }
            m_Form.Bounds = Bounds;
            return m_Form;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Application.RemoveMessageFilter(this);
                m_Form?.Dispose();
                m_View.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
