using System.Drawing;
using System.Windows.Forms;
using System.Timers;
using ModuData;
using ModuClientView;
using ModuControl;

namespace TorteRia {
    /// <summary>
    /// 父版后弹显示类接口
    /// </summary>
    public abstract class BaseHtmlView : IBaseHtmlInfo, IFormShow {
        /// <summary>
        /// 显示控件
        /// </summary>
        private IHtmlControl m_HtmlControl;
        /// <summary>
        /// 连接管理
        /// </summary>
        public ConnectManag m_Connect;
        /// <summary>
        /// 父版界面
        /// </summary>
        protected IBaseHtmlInfo ParentView;
        /// <summary>
        /// 隐藏显示事件
        /// </summary>
        private HideCallEvent OnHideView;
        /// <summary>
        /// 初始化控件
        /// </summary>
        public abstract void InitControl();
        /// <summary>
        /// 接口-获取显示控件
        /// </summary>
        /// <returns></returns>
        Control IFormShow.GetShowView() {
            return m_HtmlControl.GetControl();
        }
        /// <summary>
        /// 接口-获取连接管理
        /// </summary>
        /// <returns></returns>
        ConnectManag IBaseHtmlInfo.GetConnect() {
            return m_Connect;
        }
        /// <summary>
        /// 添加界面窗口
        /// </summary>
        /// <param name="Control"></param>
        protected void AddViewFrom(IHtmlControl Control) {
            m_HtmlControl = Control;
            m_HtmlControl.SetDispose(OnDispose);
        }
        /// <summary>
        /// 大小
        /// </summary>
        private int m_Width = 0;
        private int m_Height = 0;
        /// <summary>
        /// 设置界面大小
        /// </summary>
        /// <param name="w"></param>
        /// <param name="h"></param>
        public void SetFromSize(int w, int h) {
            m_Width = w;
            m_Height = h;
        }
        /// <summary>
        /// 设置界面大小
        /// </summary>
        /// <param name="Size"></param>
        public void SetFromSize(Size Size) {
            m_Width = Size.Width;
            m_Height = Size.Height;
        }
        /// <summary>
        /// 初始化界面
        /// </summary>
        /// <param name="View"></param>
        public void Init(IBaseHtmlInfo View) {
            ParentView = View;
            m_Connect = View.GetConnect();
            InitControl();
        }
        /// <summary>
        /// 气泡显示
        /// </summary>
        /// <param name="View"></param>
        /// <param name="Location"></param>
        /// <param name="Call"></param>
        public void ShowPopup(IBaseHtmlInfo View, Point Location, HideCallEvent Call = null) {
            Init(View);
            OnHideView = Call;
            m_HtmlControl.ShowPopup(((IFormShow)View).GetShowView(), Location, new Size(m_Width, m_Height));
        }
        /// <summary>
        /// 显示弹出框
        /// </summary>
        /// <param name="View"></param>
        public bool ShowDialog(IBaseHtmlInfo View) {
            Init(View);
            return m_HtmlControl.ShowDialog(((IFormShow)View).GetShowView(), new Size(m_Width, m_Height), "");
        }
        /// <summary>
        /// 显示弹出框
        /// </summary>
        /// <param name="View"></param>
        public bool ShowDialog(IBaseHtmlInfo View, string Title) {
            Init(View);
            return m_HtmlControl.ShowDialog(((IFormShow)View).GetShowView(), new Size(m_Width, m_Height), Title);
        }
        /// <summary>
        /// 弹框显示
        /// </summary>
        /// <param name="View"></param>
        /// <param name="Location"></param>
        /// <param name="Call"></param>
        /// <param name="Indent"></param>
        public void ShowFlyout(IBaseHtmlInfo View, FlyoutLocation Location, HideCallEvent Call = null, FlyoutIndent Indent = null) {
            Init(View);
            OnHideView = Call;
            m_HtmlControl.ShowFlyout(((IFormShow)View).GetShowView(), Location, new Size(m_Width, m_Height), Indent);
        }
        /// <summary>
        /// 隐藏界面
        /// </summary>
        /// <param name="ReState"></param>
        public void HideView(bool ReState = true) {
            m_HtmlControl.HideView(ReState);
            if (OnHideView != null)
                OnHideView(this, ReState);
        }
        /// <summary>
        /// 当前界面是否显示
        /// </summary>
        /// <returns></returns>
        public bool IsShow() {
            return m_HtmlControl.IsShow();
        }
        /// <summary>
        /// 在UI线程中执行
        /// </summary>
        /// <param Name="Method"></param>
        public void Invoke(BaseMethodEvent Method) {
            Control View = m_HtmlControl.GetControl();
            if (View != null && View.InvokeRequired) {
                View.Invoke(Method);
            } else {
                Method();
            }
        }
        /// <summary>
        /// 延迟执行
        /// </summary>
        /// <param Name="Time"></param>
        /// <param name="Call"></param>
        public void InvokeTime(BaseMethodEvent Call, int Time = 300) {
            System.Timers.Timer DelayTime = new System.Timers.Timer(Time);
            DelayTime.Elapsed += (sender, e) => {
                DelayTime.Close();
                Invoke(Call);
            };
            DelayTime.AutoReset = false;
            DelayTime.Enabled = true;
        }
        /// <summary>
        /// 从界面窗口被释放
        /// </summary>
        protected virtual void OnDispose() {
        }
        /// <summary>
        /// 隐藏界面回调事件
        /// </summary>
        /// <param name="View"></param>
        /// <param name="ReState"></param>
        public delegate void HideCallEvent(BaseHtmlView View, bool ReState);
    }
}
