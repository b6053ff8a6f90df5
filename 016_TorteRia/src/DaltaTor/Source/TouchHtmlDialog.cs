/*
 * Base for touch HTML views that can be hosted three ways, as a modal dialog form, a beaked popup
 * or a docked flyout, each wrapping the control the subclass returns. Callers set the style,
 * closing and dispose callbacks before showing. m_IsShow tracks visibility; after a dialog closes
 * or a flyout hides, OnRelease disposes the subclass content and then calls the dispose callback,
 * and flyouts are released later through TimeDispose. HideView routes to whichever host is
 * current.
 */
using ModuBase;
using ModuControl;
using ModuViewBox;
using System.Drawing;
using System.Windows.Forms;

namespace TorteRia
{
    // 触屏Html显示的宿主：对话窗口、气泡弹出、悬浮抽屉
    public abstract class TouchHtmlDialog : IHtmlControl
    {
        public delegate bool DelegateConfirm();
        public delegate bool DelegateClosing();

        protected string m_Title = "";
        protected DelegateConfirm OnConfirm;
        private DelegateClosing OnClosing;

        /// <summary>
        /// Read only when ShowDialog creates the form, so it must be set before that call.
        /// </summary>
        private HtmlDialogStyle m_Style = HtmlDialogStyle.Normal;
        private HtmlFromDisposeEvent OnDisposeCall;
        private HtmlFormDirectX m_Form;
        private FlyoutView m_Flyout;
        /// <summary>
        /// Picks HideBeak over HideFlyout in HideView.
        /// </summary>
        private bool m_IsBeak = false;
        private bool m_IsShow = false;

        protected abstract Control GetControl();
        public abstract void SetBackColor(string Color);
        protected abstract void Dispose();

        Control IHtmlControl.GetControl()
        {
            return GetControl();
        }

        public void SetStyle(HtmlDialogStyle Style)
        {
            m_Style = Style;
        }

        // 返回 false 时不关闭
        public void SetClosingCall(DelegateClosing Call)
        {
            OnClosing = Call;
        }

        public void SetDispose(HtmlFromDisposeEvent Call)
        {
            OnDisposeCall = Call;
        }

        public bool IsShow()
        {
            return m_IsShow;
        }

        public bool ShowDialog(Control Owner, Size Size, string Title)
        {
            m_Form = new HtmlFormDirectX(m_Style, GetControl());
            m_Form.Text = sys.IsNullOrEmpty(Title) ? m_Title : Title;
            // A zero or negative width or height keeps the form's own size; otherwise the size is
            // DPI-scaled and applied as the client size.
            if (Size.Width > 0 && Size.Height > 0) m_Form.ClientSize = LayoutScaleDPI.GetScaleSize(Size);
            // Confirming succeeds when no confirm callback is set.
            m_Form.SetConfirmtCall(() => OnConfirm == null || OnConfirm());
            if (OnClosing != null) m_Form.SetClosingCall(OnClosing);
            // 无用户操作（测试）时不弹出：窗体建好，关闭的结果留在其 DialogResult
            if (!MessageView.IsUser()) return false;
            m_IsShow = true;
            // Blocks until the form closes; only DialogResult.OK counts as confirmed.
            bool Result = m_Form.ShowDialog(Owner) == DialogResult.OK;
            m_IsShow = false;
            // The form is disposed and cleared before OnRelease, so a later HideView no longer
            // targets it.
            m_Form.Dispose();
            m_Form = null;
            OnRelease();
            return Result;
        }

        public void ShowPopup(Control Owner, Point Location, Size Size)
        {
            // NewFlyout already marks the view as shown before it is displayed.
            m_Flyout = NewFlyout(Owner, Size);
            m_IsBeak = true;
            m_Flyout.ShowBeak(GetControl(), Location);
        }

        public void ShowFlyout(Control Owner, FlyoutLocation Location, Size Size, FlyoutIndent Indent)
        {
            m_Flyout = NewFlyout(Owner, Size);
            m_IsBeak = false;
            m_Flyout.ShowFlyout(GetControl(), Location, Indent);
        }

        public void HideView(bool ReState)
        {
            // The dialog form takes precedence over a flyout; with no host nothing happens.
            if (m_Form != null)
                m_Form.HideWind(ReState);
            else if (m_Flyout != null && m_IsBeak)
                m_Flyout.HideBeak();
            else if (m_Flyout != null)
                m_Flyout.HideFlyout();
        }

        private FlyoutView NewFlyout(Control Owner, Size Size)
        {
            FlyoutView Flyout = new FlyoutView(Owner, LayoutScaleDPI.GetScaleSize(Size));
            Flyout.SetHideCall(OnFlyoutHide);
            m_IsShow = true;
            return Flyout;
        }

        // 抽屉隐藏后延时释放
        private void OnFlyoutHide()
        {
            // The guard turns a repeated hide notification into a no-op, so the flyout is released
            // only once.
            if (!m_IsShow) return;
            m_IsShow = false;
            // The local copy lets m_Flyout be cleared at once while the delayed release still
            // disposes this instance.
            FlyoutView Flyout = m_Flyout;
            m_Flyout = null;
            TimeDispose.Dispose(() =>
            {
                Flyout.Dispose();
                OnRelease();
            });
        }

        private void OnRelease()
        {
            // Subclass content is released first, then the owner's callback runs.
            Dispose();
            if (OnDisposeCall != null) OnDisposeCall();
        }
    }
}
