/*
 * Shows a control in a flyout panel attached to an owner control. The panel is either anchored to
 * a side or corner of the owner or shown as a beak pointing at a given point. The panel is created
 * once, and its content is replaced on every show. Its Hiding event forwards to an optional
 * callback, and a helper object can suspend closing on outside clicks for the span of a using
 * block.
 */
using DevExpress.Utils;
using DevExpress.Utils.Win;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorteRia
{
    /// <summary>
    /// Values up to Center map one-to-one onto the panel's anchor types; ClientAreaCenter falls
    /// back to manual placement.
    /// </summary>
    public enum FlyoutLocation
    { //悬浮抽屉的位置
        Top = 0,
        TopLeft = 1,
        TopRight = 2,
        Left = 3,
        Right = 4,
        Bottom = 5,
        Center = 6,
        ClientAreaCenter = 7,
    }

    /// <summary>
    /// Offsets copied into the panel's indent options when a flyout is shown.
    /// </summary>
    public class FlyoutIndent
    {
        public int HorzIndent = 0;
        public int VertIndent = 0;
    }

    //悬浮抽屉的封装类,可以从指定控件的多个方向显示，参考FlyoutLocation
    class FlyoutView
    {
        FlyoutPanel m_Flyout = null;

        public FlyoutView(Control Owner, Size Size)
        {
            m_Flyout = new FlyoutPanel();
            m_Flyout.Width = Size.Width;
            m_Flyout.Height = Size.Height;
            m_Flyout.OwnerControl = Owner;
            m_Flyout.Hiding += OnFlyoutHiding;
        }

        /// <summary>
        /// Any value without a matching branch, such as ClientAreaCenter, gives Manual.
        /// </summary>
        PopupToolWindowAnchor GetAnchorType(FlyoutLocation Location)
        {
            if ( Location == FlyoutLocation.Top ) return PopupToolWindowAnchor.Top;
            else if ( Location == FlyoutLocation.TopLeft ) return PopupToolWindowAnchor.TopLeft;
            else if ( Location == FlyoutLocation.TopRight ) return PopupToolWindowAnchor.TopRight;
            else if ( Location == FlyoutLocation.Left ) return PopupToolWindowAnchor.Left;
            else if ( Location == FlyoutLocation.Right ) return PopupToolWindowAnchor.Right;
            else if ( Location == FlyoutLocation.Bottom ) return PopupToolWindowAnchor.Bottom;
            else if ( Location == FlyoutLocation.Center ) return PopupToolWindowAnchor.Center;
            else return PopupToolWindowAnchor.Manual;
        }

        private void OnFlyoutHiding(object sender, FlyoutPanelEventArgs e)
        {
            if (OnHideCall != null) OnHideCall();
        }

        public void SetOuterClose(bool OuterClose)
        {
            m_Flyout.Options.CloseOnOuterClick = OuterClose;
        }
        public delegate void HideCallEvent();
        HideCallEvent OnHideCall;
        public void SetHideCall(HideCallEvent Call)
        {
            OnHideCall = Call;
        }

        public void ShowFlyout(Control Control, FlyoutLocation Location, FlyoutIndent Indent)
        {
            // The control fills the FlyoutPanelControl that hosts it, which in turn fills the
            // panel.
            Control.Dock = DockStyle.Fill;

            FlyoutPanelControl fpc = new FlyoutPanelControl();
            fpc.Controls.Add(Control);
            fpc.Dock = DockStyle.Fill;
            fpc.FlyoutPanel = m_Flyout;

            // Clearing first means each call shows only the newest control.
            m_Flyout.Controls.Clear();
            m_Flyout.Controls.Add(fpc);

            m_Flyout.Options.AnimationType = PopupToolWindowAnimation.Fade;
            m_Flyout.Options.AnchorType = GetAnchorType(Location);
            // The constructor already attached the Hiding handler, so removing it before adding
            // keeps a single subscription.
            m_Flyout.Hiding -= OnFlyoutHiding;
            m_Flyout.Hiding += OnFlyoutHiding;
            // With no indent given, the panel keeps whatever indents it had before.
            if (Indent != null)
            {
                m_Flyout.Options.VertIndent = Indent.VertIndent;
                m_Flyout.Options.HorzIndent = Indent.HorzIndent;
            }

            m_Flyout.ShowPopup();
        }

        public void HideFlyout()
        {
            m_Flyout.HidePopup();
        }

        public void ShowBeak(Control Control, Point Location)
        {
            Control.Dock = DockStyle.Fill;
            m_Flyout.Controls.Clear();
            m_Flyout.Controls.Add(Control);
            // The offset is half the panel width on the horizontal axis and 10 on the vertical;
            // for a 300-pixel-wide panel this gives (-150, 10).
            m_Flyout.ShowBeakForm(Location, false, m_Flyout.OwnerControl, new Point(-m_Flyout.Width / 2, 10));
        }

        public void HideBeak()
        {
            m_Flyout.HideBeakForm();
        }

        public IDisposable NewFlyoutShow()
        {
            // Outside clicks stop closing the panel until the returned object is disposed.
            return new FlyoutAideShow(m_Flyout);
        }

        /// <summary>
        /// This is a plain method, not an IDisposable implementation, so owners must call it
        /// directly.
        /// </summary>
        public void Dispose()
        {
            m_Flyout.Dispose();
        }
    }

    class FlyoutAideShow : IDisposable
    {
        FlyoutPanel m_Flyout;
        public FlyoutAideShow(FlyoutPanel Flyout)
        {
            m_Flyout = Flyout;
            m_Flyout.Options.CloseOnOuterClick = false;
        }
        void IDisposable.Dispose()
        {
            // Sets the option back to true, whatever its value was before the helper was created.
            m_Flyout.Options.CloseOnOuterClick = true;
        }
    }
}
