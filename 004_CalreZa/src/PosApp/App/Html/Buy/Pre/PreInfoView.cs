/*
 * Shows an order-confirmation dialog in one of two modes, chosen by the constructor used: paying
 * for a product list, or editing an existing master record. InitControl builds the view, then
 * InitData creates the handle and the user, delivery and make widgets, then InitBind attaches the
 * widgets and buttons to the HTML view. The widgets receive this view and reach back through the
 * explicit Pre.IPreInfoData members for the base view, HTML view, entity and refresh calls.
 * Confirm either checks payment and hands the data to the caller's callback, or saves the edited
 * user data.
 */
using ModuBase;
using ModuConfig;
using ModuControl;
using ModuViewBox;
using ModuViewBind;
using TorteRia;
using ModuClientView;
using ModuClientControl;
using ModuHandleBuy;
using ModuInterBuy;

namespace CalreZa
{
    /// <summary>
    /// 订单确认界面
    /// </summary>
    class PreInfoView : BaseHtmlView, Pre.IPreInfoData
    {
        /// <summary>
        /// Set only by the constructors and used to branch in InitData, InitControl and OnConfirm.
        /// </summary>
        private enum HandleTyep
        {
            Pay,
            Edit
        }

        /// <summary>
        /// Pay-mode callback; returning false keeps the dialog open.
        /// </summary>
        public delegate bool DelegatePayCall(PreUserMeta UserInfo);

        private TouchHtmlView m_ViewFrom;
        private Pre.PreInfoHandle m_Handle;
        private Pre.PreUserWidget m_UserWidget;
        private Pre.PreDeliverWidget m_DeliverWidget;
        private Pre.PreMakeWidget m_MakeWidget;


        private HandleTyep m_Tyep;
        private ProdBuyList m_ProdList;
        private PreMasterMeta m_Master;
        private DelegatePayCall OnPayCall;

        //支付初始化
        public PreInfoView(ProdBuyList ProdList, DelegatePayCall PayCall)
        {
            // In pay mode m_Master stays null, so the Edit branches must never run with this
            // constructor.
            m_ProdList = ProdList;
            m_Tyep = HandleTyep.Pay;
            OnPayCall = PayCall;
        }

        //编辑初始化
        public PreInfoView(PreMasterMeta Master)
        {
            // In edit mode m_ProdList and OnPayCall stay null; OnConfirm never calls the callback
            // in this mode.
            m_Master = Master;
            m_Tyep = HandleTyep.Edit;
        }

        //获得预销信息实体
        public PreUserMeta GetPreInfo() 
        { 
            // m_Handle is created in InitData, so calling this before InitControl throws a
            // NullReferenceException.
            return m_Handle.GetViewData(); 
        }

        //初始化事件触发器
        public override void InitControl()
        {
            m_ViewFrom = new TouchHtmlView(this, "预订信息");
            m_ViewFrom.SetStyle(HtmlDialogStyle.TouchMax);

            // InitData must run first because InitBind uses the handle and the widgets it creates.
            InitData();
            InitBind();
            if (m_Tyep == HandleTyep.Edit) m_ViewFrom.GetHtmlView().Control.SetData(m_Master.GetValue());   //编辑框在 InitBind 中才建，建好后再填

            SetFromSize(1200, 728);
            AddViewFrom(m_ViewFrom);
        }

        //初始化数据
        private void InitData()
        {
            m_Handle = new Pre.PreInfoHandle(m_Connect);
            m_UserWidget = new Pre.PreUserWidget(this);
            m_DeliverWidget = new Pre.PreDeliverWidget(this);
            m_MakeWidget = new Pre.PreMakeWidget(this);

            if (m_Tyep == HandleTyep.Pay)
            {
                // The handle is loaded from whichever source the mode supplies, before its view
                // data is bound in InitBind.
                m_Handle.InitData(m_ProdList);
            }
            else
            {
                m_Handle.InitData(m_Master);
                m_ViewFrom.GetHtmlView().Control.SetData(m_Master.GetValue());
            }
        }

        //绑定控件事件
        private void InitBind() 
        {
            var HtmlView = m_ViewFrom.GetHtmlView();

            m_UserWidget.InitView(HtmlView);
            m_DeliverWidget.InitView(HtmlView);
            m_MakeWidget.InitView(HtmlView);
            // Sets the make/shop section once at startup; later updates come through
            // Pre.IPreInfoData.UpMakeShop.
            m_MakeWidget.UpMakeShop();

            HtmlView.Event.AddClick("Stay", OnStaySave);
            HtmlView.Event.AddClick("Confirm", OnConfirm);

            // Binds the handle's entity, the same object returned by GetPreInfo and GetEntity.
            HtmlView.BindData(m_Handle.GetViewData());
        }

        //预定信息接口
        BaseHtmlView Pre.IPreInfoData.GetBaseView()
        {
            return this;
        }

        //预定信息接口
        HtmlViewData Pre.IPreInfoData.GetHtmlView()
        {
            return m_ViewFrom.GetHtmlView();
        }

        //预定信息接口
        Pre.PreInfoEntityMeta Pre.IPreInfoData.GetEntity()
        {
            return m_Handle.GetViewData();
        }

        //刷新数据
        public void UpViewData()
        {
            m_ViewFrom.RefreshData();
        }

        //更新订单类型
        void Pre.IPreInfoData.UpMakeShop()
        {
            m_MakeWidget.UpMakeShop();
        }

        //更新快递费用
        void Pre.IPreInfoData.UpDeliverFee()
        {
            m_DeliverWidget.UpDeliverFee();
        }

        //暂存订单
        private void OnStaySave(string ID, HtmlEventArgs Event)
        {
            // Runs before StaySave so the save happens after the view's PostEditor call; on
            // failure the dialog stays open.
            m_ViewFrom.PostEditor();

            if (!m_Handle.StaySave())
            {
                ToastView.Show(this, "挂单失败！");
                return;
            }

            // Closes with false, the same flag used by a plain close rather than a confirmed
            // result.
            HideView(false);
        }

        //事件确定
        private void OnConfirm(string ID,HtmlEventArgs Event)
        {
            m_ViewFrom.PostEditor();

            string sError;

            if (m_Tyep == HandleTyep.Pay)
            {
                if (!m_Handle.VerifPay(out sError))
                {
                    ToastView.Show(this, sError);
                    return;
                }

                // Both verification and the caller must succeed; a false from the callback returns
                // without closing.
                if (!OnPayCall(m_Handle.GetViewData()))
                {
                    return;
                }
            }
            else
            {
                if (!m_Handle.UserSave(out sError))
                {
                    ToastView.Show(this, sError);
                    return;
                }
            }

            // Reached only after a successful payment callback or a successful UserSave.
            HideView(true);
        }

    }
}
