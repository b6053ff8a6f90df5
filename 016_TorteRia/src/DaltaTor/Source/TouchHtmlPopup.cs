/*
 * Touch HTML view hosted in a DevExpress HtmlContentPopup; its template comes from the view
 * object's assembly under the last dot-separated part of its ToString, which for a default
 * ToString is the class name. Popup, flyout and dialog all show the same popup, the latter two
 * centred on the owner, and ShowFlyout ignores the location and indent. HideView closes the popup
 * and, once per shown period, schedules OnRelease through TimeDispose to dispose the popup data
 * and control and notify the dispose callback.
 */
using DevExpress.XtraEditors;
using ModuBase;
using ModuControl;
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace TorteRia
{
    // 触屏Html弹出框，模板按视图类名自动加载
    public class TouchHtmlPopup : IHtmlControl
    {
        private HtmlContentPopup m_PopupView;
        private HtmlPopupData m_HtmlPopup;
        private Control m_Owner;
        private HtmlFromDisposeEvent OnDisposeCall;
        private bool m_IsShow = false;

        public TouchHtmlPopup(Object View)
        {
            m_PopupView = new HtmlContentPopup();
            m_HtmlPopup = new HtmlPopupData();
            m_HtmlPopup.init(m_PopupView);
            SetTemplate(View.GetType().Assembly, sys.separ(View.ToString(), '.', 0).GetLast());
        }

        public void SetTemplate(Assembly Assem, String Name)
        {
            m_HtmlPopup.SetTemplate(Assem, Name);
        }

        public HtmlPopupData GetHtmlPopup()
        {
            return m_HtmlPopup;
        }

        public void BindData(BaseMeta Data)
        {
            m_HtmlPopup.BindData(Data);
        }

        Control IHtmlControl.GetControl()
        {
            // Returns the owner from the last Show call, null before any.
            return m_Owner;
        }

        public void ShowPopup(Control Owner, Point Location, Size Size)
        {
            m_Owner = Owner;
            m_IsShow = true;
            m_HtmlPopup.Show(Owner, new Rectangle(Location, LayoutScaleDPI.GetScaleSize(Size)));
        }

        public bool ShowDialog(Control Owner, Size Size, String Title)
        {
            m_Owner = Owner;
            m_IsShow = true;
            // Blocks until closed; HideView then runs with the result as ReState and starts the
            // delayed release.
            bool Result = m_HtmlPopup.Dialog(Owner, GetCenter(Owner, Size));
            HideView(Result);
            return Result;
        }

        // 弹出框不停靠，显示在拥有者中央
        public void ShowFlyout(Control Owner, FlyoutLocation Location, Size Size, FlyoutIndent Indent)
        {
            m_Owner = Owner;
            m_IsShow = true;
            m_HtmlPopup.Show(Owner, GetCenter(Owner, Size));
        }

        public void HideView(bool ReState = true)
        {
            m_HtmlPopup.Close(ReState);
            // Close runs on every call, but release is scheduled only on the first hide after a
            // show, so repeated HideView calls do not dispose twice.
            if (!m_IsShow) return;
            m_IsShow = false;
            TimeDispose.Dispose(OnRelease);
        }

        public bool IsShow()
        {
            return m_IsShow;
        }

        public void SetDispose(HtmlFromDisposeEvent Call)
        {
            OnDisposeCall = Call;
        }

        private Rectangle GetCenter(Control Owner, Size Size)
        {
            // Owner client area at screen (100,50) sized 800x600 with a scaled size of 400x300
            // gives the rectangle (300,200,400,300); odd differences round down.
            Size = LayoutScaleDPI.GetScaleSize(Size);
            Rectangle Bounds = Owner.RectangleToScreen(Owner.ClientRectangle);
            return new Rectangle(Bounds.X + (Bounds.Width - Size.Width) / 2, Bounds.Y + (Bounds.Height - Size.Height) / 2, Size.Width, Size.Height);
        }

        private void OnRelease()
        {
            ((IDisposable)m_HtmlPopup).Dispose();
            m_PopupView.Dispose();
            if (OnDisposeCall != null) OnDisposeCall();
        }
    }
}
