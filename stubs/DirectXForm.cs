// DevExpress 替身：DirectX 窗体——整窗绘制 HtmlTemplate，ChildControls 填在文本之下到底部
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Html;

namespace DevExpress.XtraEditors
{
    public class DirectXForm : Form
    {
        private readonly HtmlContentControl m_View = new HtmlContentControl { Dock = DockStyle.Fill, m_FillChildren = true };

        public DirectXForm()
        {
            Controls.Add(m_View);
            m_View.ElementMouseClick += (s, e) => HtmlElementMouseClick?.Invoke(this, e);
        }

        public HtmlTemplate HtmlTemplate => m_View.HtmlTemplate;
        public SvgImageCollection HtmlImages { get => m_View.HtmlImages; set => m_View.HtmlImages = value; }
        public Control.ControlCollection ChildControls => m_View.Controls;
        public event DxHtmlElementMouseEventHandler HtmlElementMouseClick;
    }
}
