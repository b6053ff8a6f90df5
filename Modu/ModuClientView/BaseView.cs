/*
 * Base for client pages. A page is set up either by Init(Manage, Connect), which stores the page
 * manager and connection and calls InitControl, or by ShowDialog or ShowFlyout, which take both
 * from the parent view and wrap the page's control in a ViewHost. InitControl must call
 * AddViewFrom, because GetShowView, Invoke, IsShow and ViewHost all use that control. Navigation
 * goes through m_ManageView, so it needs a page set up with a manager.
 */
using System.Drawing;
using System.Windows.Forms;
using ModuBase;
using ModuData;
using ModuViewBox;
using TorteRia;

namespace ModuClientView
{
    // 前台页面：由 ManageView 在主窗体中切换显示，也可作对话框、抽屉显示
    public abstract class BaseView : IBaseHtmlInfo, IFormShow
    {
        public ConnectManag m_Connect;
        public ManageView m_ManageView;

        private IViewFromInter m_ViewFrom;
        private ViewHost m_Host;
        private Size m_Size;
        private object m_Bundle;
        private BaseHtmlView.HideCallEvent OnHideView;

        public abstract void InitControl();

        // 页面切回前台时
        public virtual void OnShowView()
        {
        }

        // 向快捷菜单等提供当前页面的数据
        public virtual smap GetDynamBundle(string Type, smap Param = null)
        {
            return null;
        }

        protected void AddViewFrom(IViewFromInter View)
        {
            m_ViewFrom = View;
        }

        public System.Windows.Forms.Control GetShowView()
        {
            // Null until AddViewFrom has been called.
            return m_ViewFrom == null ? null : m_ViewFrom.GetUserControl();
        }

        ConnectManag IBaseHtmlInfo.GetConnect()
        {
            return m_Connect;
        }

        public void Invoke(BaseMethodEvent Method)
        {
            System.Windows.Forms.Control View = GetShowView();
            // A call from another thread is marshalled to the control's thread. With no control
            // yet, Method runs directly on the calling thread.
            if (View != null && View.InvokeRequired) View.Invoke(Method);
            else Method();
        }

        public bool IsShow()
        {
            System.Windows.Forms.Control View = GetShowView();
            // A page counts as shown only while its control is visible and still attached to a
            // parent.
            return View != null && View.Visible && View.Parent != null;
        }

        public void SetBundle(object Bundle)
        {
            m_Bundle = Bundle;
        }

        protected T GetBundle<T>()
        {
            // Casts without checking, so a bundle of another type throws.
            return (T)m_Bundle;
        }

        public void SetFromSize(int Width, int Height)
        {
            // Used only as the size in ShowDialog and ShowFlyout, so it must be set before those
            // are called.
            m_Size = new Size(Width, Height);
        }

        // 由页面管理或父界面初始化
        public void Init(ManageView Manage, ConnectManag Connect)
        {
            m_ManageView = Manage;
            m_Connect = Connect;
            InitControl();
        }

        private void Init(IBaseHtmlInfo View)
        {
            BaseView Parent = View as BaseView;
            // A parent that is not a BaseView gives no ManageView. Page-switching calls then have
            // no manager, and VerifFun allows every function.
            Init(Parent == null ? null : Parent.m_ManageView, View.GetConnect());
            // The host is created after InitControl because it needs the control from AddViewFrom.
            // Each dialog or flyout show runs InitControl again.
            m_Host = new ViewHost(GetShowView());
        }

        public bool ShowDialog(IBaseHtmlInfo View, string Title = "")
        {
            Init(View);
            m_Host.SetStyle(HtmlDialogStyle.NotButton);
            // The parent's control owns the dialog.
            return m_Host.ShowDialog(((IFormShow)View).GetShowView(), m_Size, Title);
        }

        public void ShowFlyout(IBaseHtmlInfo View, FlyoutLocation Location, BaseHtmlView.HideCallEvent Call = null, FlyoutIndent Indent = null)
        {
            Init(View);
            // Stored so that HideView can report the close to the caller, with a null sender.
            OnHideView = Call;
            m_Host.ShowFlyout(((IFormShow)View).GetShowView(), Location, m_Size, Indent);
        }

        public void HideView(bool ReState = true)
        {
            if (m_Host != null) m_Host.HideView(ReState);
            // The callback runs even when the page has no host.
            if (OnHideView != null) OnHideView(null, ReState);
        }

        // 切换到新页面
        public void ShowSwitch(BaseView View)
        {
            m_ManageView.AddPage(View);
        }

        // 返回上一页面
        public virtual void BackView()
        {
            m_ManageView.BackPage(this);
        }

        public void BackMainView()
        {
            m_ManageView.BackMain();
        }

        // 功能权限：页面类名.功能
        protected bool VerifFun(string Kay)
        {
            FunHandle Fun = m_ManageView == null ? null : m_ManageView.GetFunVerif();
            // E.g. page class X.Y.OrderView with Kay "Del" checks "X.Y.OrderView.Del". With no
            // manager or no handler, every function is allowed.
            if (Fun == null || Fun.IsFun(GetType().FullName + "." + Kay)) return true;
            // On denial, a toast is shown and its result is returned.
            return ToastView.Show(this, "没有此功能的权限");
        }

        // 页面作对话框、抽屉显示时的宿主
        private class ViewHost : TouchHtmlDialog
        {
            /// <summary>
            /// Hands the page's control to TouchHtmlDialog. SetBackColor and Dispose do nothing
            /// here.
            /// </summary>
            private System.Windows.Forms.Control m_View;

            public ViewHost(System.Windows.Forms.Control View)
            {
                m_View = View;
            }

            protected override System.Windows.Forms.Control GetControl()
            {
                return m_View;
            }

            public override void SetBackColor(string Color)
            {
            }

            protected override void Dispose()
            {
            }
        }
    }
}
