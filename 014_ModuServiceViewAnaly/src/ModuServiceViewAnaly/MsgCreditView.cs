/*
 * Shows an SMS recharge screen as a child form. Empty view and menu bindings are created first,
 * then passed to a simple form carrying the recharge title.
 */
using ModuBase;
using ModuData;
using ModuControl;
using ModuServiceView;
using ModuViewForm;
using ModuViewBind;


namespace ModuServiceViewAnaly
{
    internal class MsgCreditView : BaseView
    {
        private ViewBind m_ViewBind;
        private MenuBind m_MenuBind;

        private FormSimpHandle m_ViewFrom;

        public override void Show()
        {
            InitBind();

            InitMenu();

            m_ViewFrom = new FormSimpHandle("短信充值");

            // InitBind and InitMenu must run before this call, since it reads the two binding
            // fields they set.
            m_ViewFrom.Init(m_ViewBind, m_MenuBind);

            AddChildForm(m_ViewFrom);
        }

        #region -- 界面绑定 --
        private void InitBind()
        {
            ViewBind Bind = new ViewBind();

            m_ViewBind = Bind;
        }

        private void InitMenu()
        {
            MenuBind Bind = new MenuBind();

            m_MenuBind = Bind;
        }
        #endregion
    }
}
