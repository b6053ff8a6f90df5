/*
 * Connects the launch page to LaunchHandle. InitView sets up the fields and events and binds the
 * handle's entity. A card lookup runs on Enter in the card number field or on the query button,
 * and the type radio switches to the new-card path. Both of these reload the optional
 * IncomeWidget's list for the chosen type. LaunchSave runs the full launch. It builds the record
 * and any recharge, writes the physical card, then submits the order. If the order fails it
 * removes the card from the device. After a success it saves the recharge and resets the page.
 */
using ModuBase;
using ModuClientView;
using ModuControl;
using ModuData;
using ModuHandleCard;
using DalsaRio;
using DaltaTorCard.Widget;
using ModuViewBox;
using TorteRia;
using System.Windows.Forms;

namespace DaltaTorCard
{
    /// <summary>
    /// 发卡组件
    /// </summary>
    class LaunchWidget
    {
        private IBaseHtmlInfo m_BaseView;
        private HtmlViewData m_HtmlView;
        private LaunchHandle m_Handle;
        private CardVerif m_CardVerif;
        private CardDeviceHandle m_DeviceHandle;
        /// <summary>
        /// Stays null with the single-argument constructor. The list refreshes check for null
        /// before using it.
        /// </summary>
        private IncomeWidget m_IncomeWidget = null;

        public LaunchWidget(IBaseHtmlInfo BaseView)
        {
            var Connect = BaseView.GetConnect();
            m_BaseView = BaseView;
            m_Handle = new LaunchHandle(Connect);
            m_CardVerif = new CardVerif(Connect);
            m_DeviceHandle = new CardDeviceHandle(Connect);
        }

        public LaunchWidget(IBaseHtmlInfo BaseView, IncomeWidget Widget)
        {
            m_BaseView = BaseView;
            m_Handle = new LaunchHandle(BaseView.GetConnect());
            m_CardVerif = new CardVerif(BaseView.GetConnect());
            m_DeviceHandle = new CardDeviceHandle(BaseView.GetConnect());
            m_IncomeWidget = Widget;
        }

        /// <summary>
        /// 初始化页面
        /// </summary>
        public void InitView(HtmlViewData HtmlView)
        {
            HtmlView.Widget.SetRadio("Launch");

            // Enter in the card number field starts the same lookup as the query button.
            HtmlView.Control.SetEdit("CardNo", new HtmlEditStyle { ImeDisable = true, OnKeyDown = OnCardKeyDown });

            HtmlView.Widget.SetRadio("Sex");
            HtmlView.Control.SetEdit("Name");
            HtmlView.Edit.SetEdit("Mobile");
            HtmlView.Widget.SetDate("BirthDate");
            HtmlView.Edit.SetEdit("IDCard");
            HtmlView.Control.SetEdit("Address");
            HtmlView.Widget.SetTreeSelect("BirthYear", m_Handle.GetBirthYear());
            HtmlView.Widget.SetTreeSelect("BirthDay", m_Handle.GetBirthDay());


            HtmlView.AddWidget(new RadioWidget("IssueList", OnTypeSwitch));
            HtmlView.Event.AddClick("CardPass", OnCardPass);
            HtmlView.Event.AddClick("CardQuery", OnCardQuery);

            HtmlView.SetTemplate(GetType().Assembly, "Widget.Launch");
            // Binds the handle's current entity, and LaunchSave binds again after EmptyEntity
            // swaps it.
            HtmlView.BindData(m_Handle.GetEntity());
            m_HtmlView = HtmlView;
        }

        public void SetIncome(IncomeEntityMeta Income)
        {
            m_Handle.SetIncome(Income);
            m_HtmlView.RefreshData();
        }

        private void OnCardKeyDown(string Kay, string Value, Keys KeyCode)
        {
            if (KeyCode != Keys.Return) return;
            ReadCard();
        }

        private void OnCardQuery(string ID, HtmlEventArgs Event)
        {
            ReadCard();
        }

        /// <summary>
        /// Ignores an empty field. A failed lookup shows its error and leaves the page as it was.
        /// </summary>
        private void ReadCard()
        {
            var CardNo = m_HtmlView.GetFieldValue("CardNo");
            if (CardNo == "") return;
            if (!m_Handle.SetCardInfo(CardNo, out string Err))
            {
                ToastView.Show(m_BaseView, Err);
                return;
            }
            m_HtmlView.RefreshData();
            if (m_IncomeWidget != null) m_IncomeWidget.UpIncomeList(m_Handle.GetEntity().TypeNo);
        }

        /// <summary>
        /// 切换卡类型
        /// </summary>
        private void OnTypeSwitch(string Kay)
        {
            if (!m_Handle.SetCardType(Kay, out string Err))
            {
                ToastView.Show(m_BaseView, Err);
                return;
            }
            m_HtmlView.RefreshData();
            if (m_IncomeWidget != null) m_IncomeWidget.UpIncomeList(m_Handle.GetEntity().TypeNo);
        }

        /// <summary>
        /// Stores the password only when the dialog is confirmed. It stays in plain form on the
        /// entity until NewCardInfo encrypts it.
        /// </summary>
        private void OnCardPass(string ID, HtmlEventArgs Event)
        {
            var View = new CardPassEditBox();
            if (!View.ShowDialog(m_BaseView, "设置密码")) return;
            m_Handle.GetEntity().CardPass = View.GetPass();
        }

        /// <summary>
        /// 确认发卡操作
        /// </summary>
        public bool LaunchSave()
        {
            // Called first so that the bound entity holds the page's values before they are
            // checked.
            m_HtmlView.PostEditor();

            string Err;
            var CardInfo = m_Handle.NewCardInfo(out Err);
            // Each failure returns what ToastView.Show returns.
            if (CardInfo == null) return ToastView.Show(m_BaseView, Err);

            CardIncomeInfoMeta IncomeInfo = null;
            var IncomeMeta = m_Handle.GetIncome();
            if (IncomeMeta != null)
            {
                IncomeInfo = m_IncomeWidget.NewIncomeInfo(CardInfo.CardNo, IncomeMeta);
                if (IncomeInfo == null) return false;
            }

            if (m_CardVerif.IsMsgVerif(CardInfo, CardVerif.MsgType.Launch))
            {
            }

            // The physical card is written before the order is submitted. If the order fails,
            // DellCard undoes the write, and its error text is not shown.
            if (!m_DeviceHandle.WriteCard(CardInfo, out Err)) return ToastView.Show(m_BaseView, Err);
            if (!m_Handle.Launch(CardInfo)) 
            {
                m_DeviceHandle.DellCard(CardInfo, out Err);
                return ToastView.Show(m_BaseView, "发卡失败！");
            }

            ToastView.Show(m_BaseView, "发卡成功！");
            // The recharge is saved only after a successful launch, with the final card record
            // attached.
            if (IncomeInfo != null)
            {
                IncomeInfo.CardInfo = CardInfo;
                m_IncomeWidget.SaveIncome(IncomeInfo);
            }

            // Rebinding a new entity clears the form and refreshes the issue type list for the
            // next launch.
            m_HtmlView.BindData(m_Handle.EmptyEntity());
            m_HtmlView.RefreshData();
            return true;
        }
    }
}
