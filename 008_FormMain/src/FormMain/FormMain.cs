/*
 * Hosts the main window of the client: it keeps the connection and user module type, hands them to
 * a shared ManageView, and chooses the home page when the form loads. InitControl wires ManageView
 * to this form's popup-menu and page-lookup callbacks, and those callbacks open flyouts or
 * delegate to NavMenuHandle. For Buy users, the device's SaleModu setting picks the sale view or
 * the cake view, and a secondary screen opens if one exists. The form also exposes the connection
 * and a UI-thread invoke through IBaseHtmlInfo.
 */
using ModuConfig;
using ModuControl;
using ModuData;
using ModuHandleBase;
using ModuHandleSyem;
using ModuClientView;
using ModuClientViewCake;
using ModuClientViewCard;
using ModuClientViewMake;
using ModuBase;
using CalreZa;
using DaltaTorCard;
using TorteRia;
using ModuViewBox;
using System;
using System.Windows.Forms;
using ModuHandleCorp;
using ModuNotice;
using ModuClientViewRare;
using DaltaTorMain.Menu;
using ModuHandleSeat;

namespace DaltaTorMain
{
    public partial class FormMain : DevExpress.XtraEditors.XtraForm, IBaseHtmlInfo, IFormShow
    {
        private ConnectManag m_Connect;
        private UserModuType m_ModuType;

        private ManageView m_ManageView = new ManageView();
        private NoticeHandle m_NoticeHandle;
        private NavMenuHandle m_MenuHandle;

        /// <summary>
        /// The fields are assigned before InitControl runs, because InitControl builds FunHandle
        /// and NavMenuHandle from m_Connect and m_ModuType.
        /// </summary>
        public FormMain(ConnectManag Connect, UserModuType ModuType)
        {
            m_Connect = Connect;
            m_ModuType = ModuType;
            InitializeComponent();

            InitControl();
        }

        Control IFormShow.GetShowView()
        {
            return this;
        }

        ConnectManag IBaseHtmlInfo.GetConnect()
        {
            return m_Connect;
        }
        /// <summary>
        /// When called from a non-UI thread, this marshals the delegate to the thread that owns the
        /// form through Control.Invoke and waits for it; otherwise it runs the delegate directly.
        /// </summary>
        void IBaseHtmlInfo.Invoke(BaseMethodEvent Method)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(Method);
            }
            else
            {
                Method.Invoke();
            }
        }



        public bool IsShow()
        {
            return true;
        }

        private void InitControl()
        {
            // OnFindView is registered here before m_MenuHandle is created, which works only
            // because the callback is not invoked until later.
            m_ManageView.SetFunVerif(new FunHandle(m_Connect));
            m_ManageView.SetPopupMenu(OnMenuPopup);
            m_ManageView.SetFindViewCall(OnFindView);
            m_NoticeHandle = new NoticeHandle(this, m_ManageView);

            m_MenuHandle = new NavMenuHandle(m_Connect, m_ModuType);
        }

        private int GetSaleModu()
        {
            SyemConfigOpera SyemOpera = new SyemConfigOpera(m_Connect);
            // The device config is looked up by this shop's number and the computer's MAC, so each
            // terminal can have its own sale mode.
            smap Device = SyemOpera.GetDeviceConfig(ModuConfig.Config.ShopNo, ModuConfig.Config.ComputerMac);

            return Device["SaleModu"].ToInt();

        }

        private string GetFormText()
        {
            smap SignData = m_Connect.GetSignInfo();
            // Without sign-in data, the title falls back to the CorporateName config value.
            if (SignData == null) return new SyemOpera(m_Connect).GetConfig("CorporateName");

            // For example, ShopName "A", ShopNo "01" and UserName "B" give the title "A-01  B",
            // with two spaces before the user name.
            return SignData["ShopName"] + "-" + SignData["ShopNo"] + "  " + SignData["UserName"];
        }


        private void FormMain_Load(object sender, EventArgs e)
        {
            LayoutScaleDPI.SetScaleDPI(ScaleDPI);
            this.Text = GetFormText();

            // ManageView is initialised with this form before SetMainPage is given the home view.
            m_ManageView.Init(this, m_Connect);
            BaseView HomeView = null;
            if (m_ModuType == UserModuType.Buy)
            {
                int SaleModu = GetSaleModu();
                // A SaleModu of 0 opens the customer screen and the sale view, and 2 opens the
                // cake view; any other value, or any module type other than Buy or Handle, passes
                // a null HomeView.
                if (SaleModu == 0)
                {
                    InitScreen();
                    HomeView = BuyMainView.GetSaleView(m_Connect);
                }
                else if (SaleModu == 2)
                {
                    HomeView = CakeMainView.GetView(m_Connect);
                }
            }
            else if (m_ModuType == UserModuType.Handle)
            {
                HomeView = ModuClientViewMake.MakeMainView.GetView(m_Connect);
            }

            m_ManageView.SetMainPage(HomeView);


            SyemOpera SyemOpera = new SyemOpera(m_Connect);
            // The window is maximised in both branches; ShopFullScreen additionally removes the
            // border so it covers the whole screen.
            if (SyemOpera.GetConfigBool("ShopFullScreen"))
            {
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                this.WindowState = System.Windows.Forms.FormWindowState.Maximized;

            }
            else
            {
                this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            }

        }

        /// <summary>
        /// 初始内屏
        /// </summary>
        private void InitScreen()
        {
            //获取扩展屏
            if (System.Windows.Forms.Screen.AllScreens.Length < 2) return;
            // The form is shown modeless, so loading continues while it stays open.
            FormScreen Screen = new FormScreen(m_Connect);
            Screen.Show();
        }



        private BaseView OnFindView(string Name)
        {
            return m_MenuHandle.FindMenuItem(Name);
        }


        /// <summary>
        /// 导航菜单
        /// </summary>
        /// <param name="Kay"></param>
        private void OnMenuPopup(string Kay, smap Param)
        {
            // The Quick and UserInfo flyouts slide in from the left, and UserInfo expects Param to
            // carry CardNo. TakeQuick does nothing, and any other key opens the navigation menu
            // from the bottom.
            if (Kay == "Quick")
            {
                NavQuickView QuickView = new NavQuickView(m_ManageView);
                QuickView.ShowFlyout(this, FlyoutLocation.Left, null);
            }

            else if (Kay == "UserInfo")
            {
                CardInfoView View = new CardInfoView(Param["CardNo"]);
                View.ShowFlyout(this, FlyoutLocation.Left, null);
            }

            else if (Kay == "TakeQuick")
            {

            }
            else
            {
                NavMenuView MenuView = new NavMenuView(m_ModuType, m_ManageView, m_MenuHandle);
                MenuView.ShowFlyout(this, FlyoutLocation.Bottom, null);
            }

        }

    }


}
