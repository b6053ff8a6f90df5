/*
 * Shows a caller-supplied control inside a DirectX-rendered dialog whose HTML template supplies
 * the frame and buttons. The constructor loads the assembly's "DirectX" template through the
 * nested FormTemplate. It switches to a style-named template when one exists. Clicks on the
 * "Cancel" and "Confirm" elements end the dialog with Cancel or OK. The callbacks set by
 * SetConfirmtCall and SetClosingCall decide whether confirming or closing may go ahead. A confirm
 * callback has to be set before a "Confirm" element can be clicked, because it is called directly.
 */
using DevExpress.Utils;
using DevExpress.Utils.Html;
using DevExpress.Utils.Svg;
using DevExpress.XtraEditors;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TorteRia
{
    /// <summary>
    /// Html对话窗口
    /// </summary>
    internal partial class HtmlFormDirectX : DirectXForm
    {
        /// <summary>
        /// Returns true to let a Confirm click close the dialog with OK. Returning false keeps the
        /// dialog open.
        /// </summary>
        private TouchHtmlDialog.DelegateConfirm OnConfirm;
        /// <summary>
        /// Checked on every close attempt: returning false cancels the close. When it is null,
        /// closing is never blocked.
        /// </summary>
        private TouchHtmlDialog.DelegateClosing OnFormClos;
        #region 导入方法


        [DllImport("kernel32.dll")]
        public static extern bool SetProcessWorkingSetSize(IntPtr handle, int minimumWorkingSetSize, int maximumWorkingSetSize);


         

        #endregion 
        /// <summary>
        /// Html对话窗口构造函数
        /// </summary>
        public HtmlFormDirectX(HtmlDialogStyle Style, Control View)
        {
            InitializeComponent();
            StartPosition = FormStartPosition.CenterParent;
            // Cancel is the default result, so any close not started by HideWind(true) reports
            // Cancel.
            DialogResult = DialogResult.Cancel;

            FormTemplate HtmlTemplate = new FormTemplate(this);
            HtmlTemplate.Init(GetType().Assembly, "DirectX");
            // A style template replaces the default only when the style is not Normal and the
            // assembly holds non-empty HTML under the style's name. Otherwise the "DirectX"
            // template loaded by Init stays in use.
            if (Style != HtmlDialogStyle.Normal && HtmlTemplate.GetHtml(Style.ToString()) != "")
            {
                HtmlTemplate.SetHtml(Style.ToString());
            }
            View.Dock = DockStyle.Fill;
            directXFormContainerControl1.Controls.Add(View);
        }
        /// <summary>
        /// 清理工作集内存
        /// </summary>
        private void CompactCurrentProcessWorkingSet()
        {
            try
            {
                var currentProcess = System.Diagnostics.Process.GetCurrentProcess();
                if (currentProcess != null && !currentProcess.HasExited)
                {
                    SetProcessWorkingSetSize(currentProcess.Handle, -1, -1);
                }
            }
            catch (Win32Exception)
            {
            }
        }
        /// <summary>
        /// 设置确认回调
        /// </summary>
        public void SetConfirmtCall(TouchHtmlDialog.DelegateConfirm Call)
        {
            OnConfirm = Call;
        }
        /// <summary>
        /// 设置关闭回调
        /// </summary>
        public void SetClosingCall(TouchHtmlDialog.DelegateClosing Call)
        {
            OnFormClos = Call;
        }
        /// <summary>
        /// 隐藏窗口
        /// </summary>
        public void HideWind(bool State = true)
        {
            // True maps to OK and false to Cancel. Close then raises FormClosing, where OnFormClos
            // can still cancel it, leaving the result set but the form open.
            DialogResult = State ? DialogResult.OK : DialogResult.Cancel;
            Close();
        }
        /// <summary>
        /// 按钮点击事件
        /// </summary>
        private void HtmlFormView_HtmlElementMouseClick(object sender, DxHtmlElementMouseEventArgs e)
        {
            // Clicks on elements with any other id are ignored.
            if (e.Element.Id == "Cancel")
            {
                HideWind(false);
            }
            else if (e.Element.Id == "Confirm")
            {
                // The dialog closes only when the confirm callback returns true.
                if (!OnConfirm()) return;
                HideWind();
            }
        }
        /// <summary>
        /// 窗体关闭事件
        /// </summary>
        private void HtmlFormDirectX_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (OnFormClos!=null) e.Cancel = !OnFormClos();
        }
        /// <summary>                          
        /// 模板类
        /// </summary>
        class FormTemplate : HtmlTemplateBase
        {
            private HtmlFormDirectX m_Form;
            public FormTemplate(HtmlFormDirectX Form)
            {
                m_Form = Form;
            }
            /// <summary>
            /// 获取模板类
            /// </summary>
            protected override HtmlTemplate GetTemplate()
            {
                // Gives the template base class the form's own HtmlTemplate to fill.
                return m_Form.HtmlTemplate;
            }
            /// <summary>
            /// 加载资源文件
            /// </summary>
            protected override void SetImages(SvgImageCollection Img)
            {
                // Registers the loaded SVG collection in the form's components container and makes
                // it the form's HTML image source.
                m_Form.components.Add(Img);
                m_Form.HtmlImages = Img;
            }
        }
    }
}
