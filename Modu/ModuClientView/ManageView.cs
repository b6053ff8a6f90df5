/*
 * Keeps a stack of pages docked inside one host control, with the main page at the bottom and the
 * active page on top. AddPage initialises a view, makes its control fill the host and pushes it.
 * SetMainPage, BackPage and BackMain pop entries, and ShowActivity then raises and re-notifies
 * whatever page is left on top. Popup menus and page lookup go to callbacks that the owner
 * registers. Init must run before any page is added, because AddPage uses the stored host and
 * connection.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using ModuBase;
using ModuData;

namespace ModuClientView
{
    // 页面管理：主窗体中的主页面与其上打开的页面
    public class ManageView
    {
        public delegate void DelegatePopupMenu(string Kay, smap Param);
        public delegate BaseView DelegateFindView(string Name);

        private System.Windows.Forms.Control m_Form;
        private ConnectManag m_Connect;
        private FunHandle m_FunVerif;
        private DelegatePopupMenu OnPopupMenu;
        private DelegateFindView OnFindView;
        private List<BaseView> m_PageList = new List<BaseView>();

        public void Init(System.Windows.Forms.Control Form, ConnectManag Connect)
        {
            m_Form = Form;
            m_Connect = Connect;
        }

        public void SetFunVerif(FunHandle Fun)
        {
            m_FunVerif = Fun;
        }

        public FunHandle GetFunVerif()
        {
            return m_FunVerif;
        }

        public void SetPopupMenu(DelegatePopupMenu Call)
        {
            OnPopupMenu = Call;
        }

        public void SetFindViewCall(DelegateFindView Call)
        {
            OnFindView = Call;
        }

        public void ShowPopupMenu(string Kay, smap Param)
        {
            if (OnPopupMenu != null) OnPopupMenu(Kay, Param);
        }

        // 按名称找菜单中的页面
        public BaseView FindPage(string Name)
        {
            return OnFindView == null ? null : OnFindView(Name);
        }

        /// <summary>
        /// Pops every page, including the previous main page, so the new view becomes the only
        /// entry; a null view leaves the stack empty.
        /// </summary>
        public void SetMainPage(BaseView View)
        {
            while (m_PageList.Count > 0) ClosePage();
            if (View != null) AddPage(View);
        }

        // 打开页面，盖在当前页面之上
        public void AddPage(BaseView View)
        {
            if (View == null) return;
            View.Init(this, m_Connect);
            System.Windows.Forms.Control Page = View.GetShowView();
            Page.Dock = DockStyle.Fill;
            m_Form.Controls.Add(Page);
            // Raises the new page above the earlier pages, which stay in the host underneath it.
            Page.BringToFront();
            m_PageList.Add(View);
            // OnShowView runs only after the view is pushed, so GetActivityView called inside it
            // returns this view.
            View.OnShowView();
        }

        public BaseView GetActivityView()
        {
            return m_PageList.Count == 0 ? null : m_PageList[m_PageList.Count - 1];
        }

        public void BackPage(BaseView View)
        {
            // Ignores a request from a view that is not on top, and never removes the main page.
            if (m_PageList.Count < 2 || GetActivityView() != View) return;
            ClosePage();
            ShowActivity();
        }

        public void BackMain()
        {
            while (m_PageList.Count > 1) ClosePage();
            ShowActivity();
        }

        // 交接班后重新登录
        public void Restart()
        {
            Application.Restart();
        }

        private void ClosePage()
        {
            BaseView View = GetActivityView();
            // Removes the top entry; every caller checks that the stack is non-empty first.
            m_PageList.Remove(View);
            System.Windows.Forms.Control Page = View.GetShowView();
            m_Form.Controls.Remove(Page);
            TorteRia.TimeDispose.Dispose(Page.Dispose);     // 页面可能正处在自己的点击事件中
        }

        private void ShowActivity()
        {
            // Needs a non-empty stack; BackPage and BackMain leave the main page in place.
            GetActivityView().GetShowView().BringToFront();
            GetActivityView().OnShowView();
        }
    }
}
